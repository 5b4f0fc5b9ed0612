/*
 * Unity asset that holds an array of sprite entries and returns a sprite either by its position in
 * the array or by the sprite's asset name. Failed name lookups are logged and return null.
 */
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Domain.Database
{
  [Serializable]
  public class IconsDatabase : ScriptableObject
  {
    public string EditorPath;
    public IconDbItem[] items;

    /// <summary>
    /// index must lie between 0 and items.Length - 1; any other value makes the array access throw.
    /// </summary>
    public IconDbItem Get(int index)
    {
      return this.items[index];
    }

    public Sprite GetByImageName(string imageName)
    {
      try
      {
        // The first entry whose sprite name matches wins. An entry with a null Icon ahead of the
        // match throws when its name is read, and the catch then logs the error and returns null.
        IconDbItem corpseDbItem = this.items.Where(x => x.Icon.name == imageName).FirstOrDefault();
        if (corpseDbItem == null || corpseDbItem.Icon == null)
        {
          LogHelper.LogDebug("--> ICON NOT FOUND: " + imageName);
        }
        return corpseDbItem == null ? null : corpseDbItem.Icon;
      }
      catch (Exception ex)
      {
        Debug.LogError("Error getting icon with name: " + imageName + " - " + ex);
      }
      return null;
    }

  }
}
