/*
 * Spawns obstacles and rows of coins along a patch's checkpoint path, one slot every
 * ElementsSpacing units, and counts what it spawns. Each element is built from scratch as a child
 * of the patch, with trigger colliders and the EndlessRunnerKit script that the rider's colliders
 * look for. A position is the point from CheckPointsMainCS.GetPointAt, pushed sideways by lane
 * times the rider's strafe distance. Both counters are reset when patch index 0 is generated, so
 * they count from a run's first patch.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Horse.EndlessRunnerKit;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// Puts obstacles and coins (power-ups) on a new track patch, in the three lanes, and counts them
    /// (the horse game's best score is reckoned from these counts).
    /// </summary>
    public class ElementsGeneratorCS : MonoBehaviour
    {
        private const float ElementsSpacing = 30f;
        private const float FirstPatchStartOffset = 45f;
        private const float ObstacleChance = 0.6f;
        private const float CoinsChance = 0.5f;
        private const int CoinsInRow = 3;
        private const float CoinsSpacing = 4f;

        /// <summary>
        /// Coins put on the track so far.
        /// </summary>
        public int CurrencySpawned;

        /// <summary>
        /// Obstacles put on the track so far.
        /// </summary>
        public int ObstaclesSpawned;

        /// <summary>
        /// Puts the elements of a patch along its path; the first patch leaves its start free.
        /// </summary>
        public void GenerateElements(Transform patch, List<Vector3> points, int patchIdx)
        {
            if (patchIdx == 0)
            {
                CurrencySpawned = 0;
                ObstaclesSpawned = 0;
            }

            float length = CheckPointsMainCS.GetPathLength(points);
            // The first patch leaves its first 45 units empty; later patches start at 15, half a
            // spacing.
            float distance = patchIdx == 0 ? FirstPatchStartOffset : ElementsSpacing / 2;

            // On a later 300-unit patch the slots are 15, 45, … 275, nine in all, since 285 is not
            // below 300 − 15; the first patch gets eight, 45 to 255.
            for (; distance < length - ElementsSpacing / 2; distance += ElementsSpacing)
            {
                int obstacleLane = RandomLane();
                bool hasObstacle = Random.Range(0f, 1f) < ObstacleChance;

                if (hasObstacle)
                {
                    CreateObstacle(patch, points, distance, obstacleLane);
                }

                if (Random.Range(0f, 1f) < CoinsChance)
                {
                    int coinsLane = RandomLane();
                    if (hasObstacle && coinsLane == obstacleLane)
                    {
                        // When the coins would share the obstacle's lane, they move one lane to
                        // the right, and lane 1 wraps to −1; an obstacle in lane 0 puts the coins
                        // in lane 1.
                        coinsLane = obstacleLane == 1 ? -1 : obstacleLane + 1;
                    }

                    for (int i = 0; i < CoinsInRow; i++)
                    {
                        // Coins sit 4, 8 and 12 units before the slot. Slot 15 puts them at 11, 7
                        // and 3, still on this patch.
                        CreateCoin(patch, points, distance - CoinsSpacing * (i + 1), coinsLane);
                    }
                }
            }
        }

        private static int RandomLane()
        {
            // Min keeps a possible 3 from the float range at 2, so the result is only −1, 0 or 1.
            return System.Math.Min((int)Random.Range(0f, 3f), 2) - 1;
        }

        private static Vector3 GetLanePosition(List<Vector3> points, float distance, int lane, out Quaternion rotation)
        {
            Vector3 direction;
            Vector3 point = CheckPointsMainCS.GetPointAt(points, distance, out direction);
            rotation = Quaternion.LookRotation(direction);

            // This is the flat direction turned a quarter turn clockwise seen from above: +Z gives
            // +X, so a positive lane lies to the right of travel.
            Vector3 right = new Vector3(direction.z, 0, -direction.x);
            return point + right * (lane * HorsePlayerController.strafeDistance);
        }

        private void CreateObstacle(Transform patch, List<Vector3> points, float distance, int lane)
        {
            Quaternion rotation;
            Vector3 position = GetLanePosition(points, distance, lane, out rotation);

            var obstacleObject = new GameObject("Obstacle");
            obstacleObject.transform.SetParent(patch);
            obstacleObject.transform.SetPositionAndRotation(position, rotation);

            var body = obstacleObject.AddComponent<BoxCollider>();
            body.isTrigger = true;
            body.center = new Vector3(0, 0.5f, 0);
            // The obstacle box runs from the ground to 1 unit up and is 4 units wide.
            body.size = new Vector3(4f, 1f, 1f);

            // jumping over the obstacle collects its bonus
            var bonusObject = new GameObject("Bonus");
            bonusObject.transform.SetParent(obstacleObject.transform);
            bonusObject.transform.SetPositionAndRotation(position, rotation);

            // The bonus box, 1.6 to 3.0 units up, is a child of the obstacle, so
            // GetComponentInParent finds ObstacleScriptCS and IsBonusCollider sets it apart.
            var bonus = bonusObject.AddComponent<BoxCollider>();
            bonus.isTrigger = true;
            bonus.center = new Vector3(0, 2.3f, 0);
            bonus.size = new Vector3(4f, 1.4f, 1f);

            var obstacle = obstacleObject.AddComponent<ObstacleScriptCS>();
            obstacle.bonusObject = bonusObject;

            ObstaclesSpawned++;
        }

        private void CreateCoin(Transform patch, List<Vector3> points, float distance, int lane)
        {
            Quaternion rotation;
            Vector3 position = GetLanePosition(points, distance, lane, out rotation);

            var coinObject = new GameObject("Coin");
            coinObject.transform.SetParent(patch);
            // The coin floats 1 unit above the lane point.
            coinObject.transform.SetPositionAndRotation(position + new Vector3(0, 1f, 0), rotation);

            var coin = coinObject.AddComponent<SphereCollider>();
            coin.isTrigger = true;
            coin.radius = 0.7f;

            coinObject.AddComponent<PowerupScriptCS>();

            CurrencySpawned++;
        }
    }
}
