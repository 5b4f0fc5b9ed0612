using System.Collections.Generic;
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// Lays the track ahead of the player: the patch being run on and the next one, picked at random,
    /// each placed at the end of the one before. A patch's path is its "CheckPoints" child's children, in order;
    /// a patch without them is a straight stretch of PatchLength.
    /// </summary>
    public class PatchesRandomizerCS : MonoBehaviour
    {
        /// <summary>
        /// Track patches to pick from.
        /// </summary>
        public GameObject[] patchPrefabs;

        /// <summary>
        /// Length of a patch that has no checkpoints of its own.
        /// </summary>
        public float PatchLength = 300f;

        /// <summary>
        /// Index of the newest patch laid (the one after the patch being run on).
        /// </summary>
        public int CurrentPatchIdx { get; private set; }

        private float coveredDistance;

        private GameObject currentPatch;
        private GameObject nextPatch;
        private List<Vector3> currentPoints;
        private List<Vector3> nextPoints;

        private CheckPointsMainCS checkPointsMain;
        private ElementsGeneratorCS elementsGenerator;

        public void Initialize()
        {
            checkPointsMain = GetComponent<CheckPointsMainCS>();
            elementsGenerator = GetComponent<ElementsGeneratorCS>();

            if (currentPatch != null) Destroy(currentPatch);
            if (nextPatch != null) Destroy(nextPatch);

            coveredDistance = 0;
            CurrentPatchIdx = -1;

            currentPatch = CreatePatch(transform.position, transform.rotation, out currentPoints);
            nextPatch = CreatePatch(currentPoints, out nextPoints);

            checkPointsMain.SetPatchCheckPoints(currentPoints);
        }

        /// <summary>
        /// Distance run on the patches already passed.
        /// </summary>
        public float getCoveredDistance()
        {
            return coveredDistance;
        }

        /// <summary>
        /// The player has reached the end of the current patch: runs on the next one and lays a new one after it.
        /// </summary>
        public void NextPatch()
        {
            coveredDistance += CheckPointsMainCS.GetPathLength(currentPoints);
            Destroy(currentPatch);

            currentPatch = nextPatch;
            currentPoints = nextPoints;
            nextPatch = CreatePatch(currentPoints, out nextPoints);

            checkPointsMain.SetPatchCheckPoints(currentPoints);
        }

        private GameObject CreatePatch(List<Vector3> previousPoints, out List<Vector3> points)
        {
            Vector3 end = previousPoints[previousPoints.Count - 1];
            Vector3 direction;
            CheckPointsMainCS.GetPointAt(previousPoints, CheckPointsMainCS.GetPathLength(previousPoints), out direction);

            return CreatePatch(end, Quaternion.LookRotation(direction), out points);
        }

        private GameObject CreatePatch(Vector3 position, Quaternion rotation, out List<Vector3> points)
        {
            int idx = CurrentPatchIdx + 1;

            GameObject patch;
            if (patchPrefabs != null && patchPrefabs.Length > 0)
            {
                int prefabIdx = System.Math.Min((int)Random.Range(0f, patchPrefabs.Length), patchPrefabs.Length - 1);
                patch = Instantiate(patchPrefabs[prefabIdx]);
            }
            else
            {
                patch = new GameObject();
            }
            patch.name = "Patch" + idx;

            HorseGameScene scene = HorseGameScene.Instance;
            patch.transform.SetParent(scene != null && scene.PatchesContainer != null ? scene.PatchesContainer.transform : transform);
            patch.transform.SetPositionAndRotation(position, rotation);

            points = new List<Vector3>();
            Transform patchCheckPoints = patch.transform.Find("CheckPoints");
            if (patchCheckPoints != null)
            {
                for (int i = 0; i < patchCheckPoints.childCount; i++)
                {
                    points.Add(patchCheckPoints.GetChild(i).position);
                }
            }
            if (points.Count < 2)
            {
                points.Clear();
                points.Add(position);
                points.Add(position + rotation * new Vector3(0, 0, PatchLength));
            }

            CurrentPatchIdx = idx;

            if (elementsGenerator != null)
            {
                elementsGenerator.GenerateElements(patch.transform, points, idx);
            }

            if (scene != null && scene.playerController != null)
            {
                scene.playerController.NotifyNewPatchGenerated(idx);
            }

            return patch;
        }
    }
}
