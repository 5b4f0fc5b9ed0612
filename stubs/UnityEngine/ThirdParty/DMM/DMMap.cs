// Stand-in for the DMM minimap asset: keeps the map's configs, current config, focus and registered icons; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace DMM
{
    [System.Serializable]
    public class DMMapConfig
    {
        public string name;
        public Transform objectToFocusOn;
    }

    public class DMMap : MonoBehaviour
    {
        /// <summary>The icons of the enabled DMMapIcon components.</summary>
        public static readonly List<DMMapIcon> Icons = new List<DMMapIcon>();

        public Camera DMMapCamera;
        public DMMapConfig[] configs = new DMMapConfig[0];

        public DMMapConfig CurrentConfig { get; private set; }
        public bool NoTarget { get; private set; }

        /// <summary>Sets the map up: its camera (made as a child when none is assigned) and its first config.</summary>
        public void Initialize()
        {
            if (DMMapCamera == null)
            {
                GameObject cameraObject = new GameObject("DMMapCamera");
                cameraObject.transform.SetParent(transform, false);
                DMMapCamera = cameraObject.AddComponent<Camera>();
            }
            if (CurrentConfig == null && configs.Length > 0)
            {
                CurrentConfig = configs[0];
            }
        }

        public void LoadConfig(string configName)
        {
            foreach (DMMapConfig config in configs)
            {
                if (config != null && config.name == configName)
                {
                    CurrentConfig = config;
                    return;
                }
            }
        }

        public void SetNoTarget(bool noTarget)
        {
            NoTarget = noTarget;
        }
    }

    public class DMMapIcon : MonoBehaviour
    {
        public Sprite icon;
        public Sprite directionIcon;
        public Color32 tint;
        public bool rotate;
        public bool rotateWithMap;
        public bool useDirectionIndicator;
        public GameObject linkedGameObject;
        public GameObject linkedGameObjectInverse;

        private void OnEnable()
        {
            if (!DMMap.Icons.Contains(this))
            {
                DMMap.Icons.Add(this);
            }
        }

        private void OnDisable()
        {
            DMMap.Icons.Remove(this);
        }
    }
}
