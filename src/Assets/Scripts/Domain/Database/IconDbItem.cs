/*
 * Serializable holder for a single sprite, kept as one element of an icon array.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Domain.Database
{
  [Serializable]
  public class IconDbItem
  {
    public Sprite Icon;
  }
}
