/*
 * Static sensing helpers for AI characters: each query starts from a point offset from the
 * caller's transform, gathers colliders with an overlap sphere (or a circle for 2D hearing), skips
 * trigger colliders, and then filters by sight, by playing audio, or by a CharBaseController being
 * present. All sight queries route through the private IsTargetInSight. It measures a flattened
 * angle and a radius-adjusted distance, can widen the view cone up close, and can confirm with
 * LineOfSight. Hearing queries route through the private WithinHearingRange, which estimates
 * audibility from each playing AudioSource. GetClosestAttackTarget also records the winning angle
 * and distance in shared static fields.
 */
using System.Collections.Generic;
using System.Linq;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers
{
    public class AIUtils
    {
        /// <summary>
        /// Angle of the target chosen by the last GetClosestAttackTarget call. It is reset to 0 at
        /// the start of every call and stays 0 when nothing is found; it is shared by all callers,
        /// so read it right after the call.
        /// </summary>
        public static float LastAngle;
        /// <summary>
        /// Radius-adjusted distance of that same target, reset and set together with LastAngle.
        /// </summary>
        public static float LastDistance;

        /// <summary>
        /// Cache of the AudioSources found under each GameObject, created on first use by
        /// GetAudioSources; once stored, an entry is reused for that object on later calls.
        /// </summary>
        private static Dictionary<GameObject, AudioSource[]> transformAudioSourceMap;

        /// <summary>
        /// Returns playing characters whose non-trigger colliders overlap a sphere around the
        /// offset point; a character with several matching colliders appears once per collider.
        /// </summary>
        public static List<CharBaseController> GetCharactersInRange(Transform transform, Vector3 positionOffset,
            float distance, LayerMask layerMask, bool sortByDistance)
        {
            // TransformPoint puts the offset in the caller's local space, so an offset of (0,1,0)
            // follows the character's up axis and scale.
            var surroundings =
                Physics.OverlapSphere(transform.TransformPoint(positionOffset), distance, layerMask);
            if (surroundings != null)
            {
                // Colliders without a CharBaseController, and characters whose IsPlaying is false,
                // are dropped.
                var targetList = surroundings
                    .Where(x => !x.isTrigger)
                    .Select(x => x.GetComponent<CharBaseController>()).Where(x => x != null && x.IsPlaying).ToList();

                if (sortByDistance)
                {
                    // Nearest first, measured from the transform's own position rather than from
                    // the offset sphere centre.
                    targetList = targetList
                        .OrderBy(x => (x.gameObject.transform.position - transform.position).magnitude).ToList();
                }

                return targetList;
            }

            return new List<CharBaseController>();
        }

        /// <summary>
        /// Returns the object of the first collider the sphere reports, triggers included, or null
        /// when none overlap; the loop body returns on its first pass.
        /// </summary>
        public static GameObject GetFirstInRange(Transform transform, Vector3 positionOffset, float distance,
            LayerMask layerMask)
        {
            var surroundings =
                Physics.OverlapSphere(transform.TransformPoint(positionOffset), distance, layerMask);
            if (surroundings != null)
            {
                for (var i = 0; i < surroundings.Length; i++)
                {
                    return surroundings[i].gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Picks one attack target among the non-trigger colliders in range. A preferredTarget that
        /// passes the sight test wins at once; otherwise the lowest layer index wins, and within
        /// one layer the smallest score does. Close objects are always seen here because
        /// seeCloseObjects is passed as true.
        /// </summary>
        public static GameObject GetClosestAttackTarget(Transform transform, Vector3 positionOffset,
            float viewAngle, float viewDistance, LayerMask objectLayerMask, Vector3 targetOffset,
            LayerMask ignoreLayerMask, bool skipLinecast, GameObject preferredTarget, bool preferAngleOverDistance)
        {
            GameObject closestHit = null;
            LastAngle = 0;
            LastDistance = 0;

            var surroundings =
                Physics.OverlapSphere(transform.TransformPoint(positionOffset), viewDistance, objectLayerMask);
            if (surroundings != null)
            {
                // Start values larger than any real angle (at most 180) so the first visible
                // target replaces them; closestLayer starts above any layer index.
                float closestAngle = 999;
                float closestDistance = 999;
                var closestLayer = 99999;
                for (var i = 0; i < surroundings.Length; i++)
                {
                    if (surroundings[i].isTrigger)
                    {
                        continue;
                    }

                    float angle, distance;
                    GameObject hit;

                    if ((hit = IsTargetInSight(transform, positionOffset, viewAngle, viewDistance,
                             surroundings[i].gameObject, targetOffset, false, out distance, out angle,
                             ignoreLayerMask, skipLinecast, true)) != null)
                    {
                        // Scanning stops as soon as the preferred target is found in sight,
                        // ignoring any better layer or score seen before or after it.
                        if (preferredTarget != null && preferredTarget == hit)
                        {
                            closestAngle = angle;
                            closestDistance = distance;
                            closestHit = hit;

                            break;
                        }

                        // A numerically lower layer beats a higher one regardless of angle or
                        // distance.
                        var hitLayer = hit.layer;
                        if (hitLayer < closestLayer)
                        {
                            closestAngle = angle;
                            closestDistance = distance;
                            closestLayer = hitLayer;
                            closestHit = hit;
                        }
                        else if (hitLayer == closestLayer)
                        {
                            var currentAngle = angle;
                            var closestValue = closestAngle;
                            if (!preferAngleOverDistance)
                            {
                                // The default score weights each unit of distance like 15 degrees.
                                // Example: a target at 30° and 2 units scores 60 and one at 10°
                                // and 4 units scores 70, so the first wins. With
                                // preferAngleOverDistance only the angles are compared, and the
                                // second wins.
                                currentAngle = angle + distance * 15;
                                closestValue = closestAngle + closestDistance * 15;
                            }

                            if (currentAngle < closestValue)
                            {
                                closestAngle = angle;
                                closestDistance = distance;
                                closestLayer = hitLayer;
                                closestHit = hit;
                            }
                        }
                    }
                }

                // The statics are written only when a target was chosen.
                if (closestHit != null)
                {
                    LastAngle = closestAngle;
                    LastDistance = closestDistance;
                }
            }

            return closestHit;
        }

        /// <summary>
        /// Same search as GetObjectsInSight, kept to objects carrying a CharBaseController; unlike
        /// GetCharactersInRange it does not check IsPlaying.
        /// </summary>
        public static List<CharBaseController> GetCharactersInSight(Transform transform, Vector3 positionOffset,
            float fieldOfViewAngle, float viewDistance, LayerMask objectLayerMask, Vector3 targetOffset,
            LayerMask ignoreLayerMask, bool skipLinecast, bool seeCloseObjects)
        {
            var objectsInSightList = GetObjectsInSight(transform, positionOffset, fieldOfViewAngle, viewDistance,
                objectLayerMask, targetOffset, ignoreLayerMask, skipLinecast, seeCloseObjects);

            return objectsInSightList.Select(x => x.GetComponent<CharBaseController>())
                .Where(x => x != null).ToList();
        }

        /// <summary>
        /// Collects the object of every non-trigger collider that passes the sight test; an object
        /// with several colliders is added once per collider.
        /// </summary>
        public static List<GameObject> GetObjectsInSight(Transform transform, Vector3 positionOffset,
            float fieldOfViewAngle, float viewDistance, LayerMask objectLayerMask, Vector3 targetOffset,
            LayerMask ignoreLayerMask, bool skipLinecast, bool seeCloseObjects)
        {
            var objectsInSight = new List<GameObject>();
            var surroundings =
                Physics.OverlapSphere(transform.TransformPoint(positionOffset), viewDistance, objectLayerMask);
            if (surroundings != null)
            {
                for (var i = 0; i < surroundings.Length; i++)
                {
                    if (surroundings[i].isTrigger)
                    {
                        continue;
                    }

                    float angle, distance;
                    GameObject hit;
                    if ((hit = IsTargetInSight(transform, positionOffset, fieldOfViewAngle, viewDistance,
                             surroundings[i].gameObject, targetOffset, false, out distance, out angle,
                             ignoreLayerMask, skipLinecast, seeCloseObjects)) != null)
                    {
                        objectsInSight.Add(hit);
                    }
                }
            }

            return objectsInSight;
        }

        /// <summary>
        /// Public wrapper around the sight test for one known target, always in 3D mode, discarding
        /// the measured angle and distance; returns the target or null.
        /// </summary>
        public static GameObject IsTargetInSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle,
            float viewDistance, GameObject targetObject, Vector3 targetOffset, LayerMask ignoreLayerMask,
            bool skipLinecast, bool seeCloseObjects)
        {
            float distance, angle;
            var hit = IsTargetInSight(transform, positionOffset, fieldOfViewAngle, viewDistance,
                targetObject, targetOffset, false, out distance, out angle, ignoreLayerMask, skipLinecast,
                seeCloseObjects);

            return hit;
        }

        /// <summary>
        /// Core sight test. It takes the angle between the facing axis and the flattened direction
        /// to the target, and the distance minus the target's body size. It checks both against
        /// viewDistance and the possibly widened half cone, then checks line of sight unless
        /// skipLinecast is set. The out values are written even when the test fails.
        /// </summary>
        private static GameObject IsTargetInSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle,
            float viewDistance, GameObject targetObject, Vector3 targetOffset, bool usePhysics2D, out float distance,
            out float angle, int ignoreLayerMask, bool skipLinecast, bool seeCloseObjects)
        {
            var difference = (targetObject.transform.position - transform.position);
            if (usePhysics2D)
            {
                difference.z = 0;
                angle = Vector3.Angle(difference, transform.up);
            }
            else
            {
                // Removing the height difference means a target above or below still counts as
                // straight ahead; the 2D branch drops z and measures against transform.up instead.
                difference.y = 0;
                angle = Vector3.Angle(difference, transform.forward);
            }

            distance = difference.magnitude;

            // Body size comes from the first source found: CharBaseController.ColliderRadius, then
            // a CapsuleCollider or CharacterController radius, then a BoxCollider's x size. With
            // none, the distance stays centre to centre, and it can go negative when the caster
            // stands inside that size.
            var controller = targetObject.GetComponent<CharBaseController>();
            //Subtracting the target's radius from the distance, because the target's body takes up part of it
            if (controller != null)
            {
                distance = distance - controller.ColliderRadius;
            }
            else
            {
                var collider = targetObject.GetComponent<CapsuleCollider>();
                if (collider != null)
                {
                    distance = distance - collider.radius;
                }
                else
                {
                    var characterController = targetObject.GetComponent<CharacterController>();
                    if (characterController != null)
                    {
                        distance = distance - characterController.radius;
                    }
                    else
                    {
                        var boxCollider = targetObject.GetComponent<BoxCollider>();
                        if (boxCollider != null)
                        {
                            distance = distance - boxCollider.size.x;
                        }
                    }
                }
            }

            // The input is a full cone angle; halving it gives the limit measured from the forward
            // axis, so 120 allows up to 60° either side.
            var fieldOfView = fieldOfViewAngle * 0.5f;
            //When enemies are close to us, we should see them even if they are not in our direct sight
            if (seeCloseObjects)
            {
                // Up close the half angle is raised to at least 180, 150 or 120 for distances
                // under 1, 2 or 3; a wider cone is never narrowed. Example: a 90° cone (45 half)
                // still sees a target at 1.5 units and 100° off forward, because the limit becomes
                // 150.
                if (distance < 1f && fieldOfView < 180f)
                {
                    fieldOfView = 180f;
                }
                else if (distance < 2f && fieldOfView < 150f)
                {
                    fieldOfView = 150f;
                }
                else if (distance < 3f && fieldOfView < 120f)
                {
                    fieldOfView = 120f;
                }
            }

            // Both limits are strict, so a target exactly at viewDistance or exactly on the cone
            // edge is not seen.
            if (distance < viewDistance && angle < fieldOfView)
            {
                if (skipLinecast || LineOfSight(transform, positionOffset, targetObject, targetOffset, ignoreLayerMask,
                        viewDistance) != null)
                {
                    return targetObject;
                }

                // When the linecast fails, an active target with no Collider on the object itself
                // is still accepted, since a linecast can only report colliders.
                if (targetObject.GetComponent<Collider>() == null &&
                    targetObject.gameObject.activeSelf)
                {
                    return targetObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Casts a line from the caster's offset point to the target's offset point against every
        /// layer except ignoreLayerMask. It returns the target only when the first thing hit is the
        /// target's transform or one of its ancestors; any other blocker, or no hit, gives null.
        /// </summary>
        public static GameObject LineOfSight(Transform transform, Vector3 positionOffset, GameObject targetObject,
            Vector3 targetOffset, int ignoreLayerMask, float maxDistance)
        {
            RaycastHit hit;
            if (Physics.Linecast(transform.TransformPoint(positionOffset), targetObject.transform.TransformPoint(targetOffset), out hit, ~ignoreLayerMask))
            {
                if (hit.transform.Equals(targetObject.transform) || targetObject.transform.IsChildOf(hit.transform))
                {
                    return targetObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the object whose playing audio is loudest among non-trigger colliders within
        /// hearingRadius, and only if that loudness exceeds audibilityThreshold; on ties the
        /// earlier collider is kept.
        /// </summary>
        public static GameObject WithinHearingRange(Transform transform, Vector3 positionOffset,
            float audibilityThreshold, float hearingRadius, LayerMask objectLayerMask)
        {
            GameObject hitObject = null;
            var surroundings = Physics.OverlapSphere(transform.TransformPoint(positionOffset), hearingRadius,
                objectLayerMask);
            if (surroundings != null)
            {
                // Starting at 0 means a candidate must also have positive audibility to be picked.
                var maxAudibility = 0f;
                for (var i = 0; i < surroundings.Length; i++)
                {
                    if (surroundings[i].isTrigger)
                    {
                        continue;
                    }

                    var audibility = 0f;
                    GameObject hit;
                    if ((hit = WithinHearingRange(transform, positionOffset, audibilityThreshold,
                             surroundings[i].gameObject, ref audibility)) != null)
                    {
                        if (audibility > maxAudibility)
                        {
                            maxAudibility = audibility;
                            hitObject = hit;
                        }
                    }
                }
            }

            return hitObject;
        }

        /// <summary>
        /// Same selection as WithinHearingRange, but the candidates come from a 2D overlap circle,
        /// which drops the offset point's z; audibility is still measured with 3D distances.
        /// </summary>
        public static GameObject WithinHearingRange2D(Transform transform, Vector3 positionOffset,
            float audibilityThreshold, float hearingRadius, LayerMask objectLayerMask)
        {
            GameObject hitObject = null;
            var surroundings =
                Physics2D.OverlapCircleAll(transform.TransformPoint(positionOffset), hearingRadius, objectLayerMask);
            if (surroundings != null)
            {
                var maxAudibility = 0f;
                for (var i = 0; i < surroundings.Length; i++)
                {
                    if (surroundings[i].isTrigger)
                    {
                        continue;
                    }

                    var audibility = 0f;
                    GameObject hit;
                    if ((hit = WithinHearingRange(transform, positionOffset, audibilityThreshold,
                             surroundings[i].gameObject, ref audibility)) != null)
                    {
                        if (audibility > maxAudibility)
                        {
                            maxAudibility = audibility;
                            hitObject = hit;
                        }
                    }
                }
            }

            return hitObject;
        }

        /// <summary>
        /// Checks one known target and discards the computed audibility.
        /// </summary>
        public static GameObject WithinHearingRange(Transform transform, Vector3 positionOffset,
            float audibilityThreshold,
            GameObject targetObject)
        {
            var audibility = 0f;
            return WithinHearingRange(transform, positionOffset, audibilityThreshold, targetObject, ref audibility);
        }

        /// <summary>
        /// Walks the target's cached AudioSources, skipping silent ones, and returns the target at
        /// the first playing source louder than audibilityThreshold. audibility keeps the last
        /// computed value, so with no playing source it stays as passed in.
        /// </summary>
        private static GameObject WithinHearingRange(Transform transform, Vector3 positionOffset,
            float audibilityThreshold,
            GameObject targetObject, ref float audibility)
        {
            var targetAudioSources = GetAudioSources(targetObject);
            if (targetAudioSources != null)
            {
                for (var i = 0; i < targetAudioSources.Length; ++i)
                {
                    if (!targetAudioSources[i].isPlaying)
                    {
                        continue;
                    }

                    // Distance is taken between the two transform positions, not from the offset
                    // point.
                    var distance = Vector3.Distance(transform.position, targetObject.transform.position);
                    if (targetAudioSources[i].rolloffMode == AudioRolloffMode.Logarithmic)
                    {
                        // Logarithmic estimate: volume divided by the larger of minDistance and
                        // distance minus minDistance. Example: volume 1, minDistance 1 and
                        // distance 5 give 1 / 4 = 0.25; at distance 1.5 the divisor stays 1,
                        // giving 1.
                        audibility = targetAudioSources[i].volume /
                                     Mathf.Max(targetAudioSources[i].minDistance,
                                         distance - targetAudioSources[i].minDistance);
                    }
                    else
                    {
                        // Other rolloff modes fall off linearly from full volume at minDistance to
                        // zero at maxDistance. Example: volume 1, min 1, max 11 and distance 6
                        // give 1 × (1 − 0.5) = 0.5.
                        audibility = targetAudioSources[i].volume *
                                     (1f - Mathf.Clamp01((distance - targetAudioSources[i].minDistance) /
                                                   (targetAudioSources[i].maxDistance -
                                                    targetAudioSources[i].minDistance)));
                    }

                    if (audibility > audibilityThreshold)
                    {
                        return targetObject;
                    }
                }
            }

            return null;
        }

        public static void DrawLineOfSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle,
            float viewDistance, Color color, bool usePhysics2D)
        {
        }


        public static void DrawDistance(Transform transform, Vector3 positionOffset, float distance, Color color)
        {
        }

        /// <summary>
        /// Returns the AudioSources on target and its children, searching only on the first request
        /// for that object and reusing the stored array afterwards.
        /// </summary>
        private static AudioSource[] GetAudioSources(GameObject target)
        {
            if (transformAudioSourceMap == null)
            {
                transformAudioSourceMap = new Dictionary<GameObject, AudioSource[]>();
            }

            AudioSource[] audioSources;
            if (!transformAudioSourceMap.TryGetValue(target, out audioSources))
            {
                audioSources = target.GetComponentsInChildren<AudioSource>();
                transformAudioSourceMap.Add(target, audioSources);
            }

            return audioSources;
        }

        /// <summary>
        /// Returns the world centre of the first CharacterController, BoxCollider, CapsuleCollider
        /// or SphereCollider found on the object or its children, in that order, falling back to
        /// the object's position. The collider's centre is transformed with the root object's
        /// transform.
        /// </summary>
        public static Vector3 GetObjectCenterPosition(GameObject obj)
        {
            var characterController = obj.GetComponentInChildren<CharacterController>();
            if (characterController != null)
            {
                return obj.transform.TransformPoint(characterController.center);
            }

            var boxCollider = obj.GetComponentInChildren<BoxCollider>();
            if (boxCollider != null)
            {
                return obj.transform.TransformPoint(boxCollider.center);
            }

            var capsuleCollider = obj.GetComponentInChildren<CapsuleCollider>();
            if (capsuleCollider != null)
            {
                return obj.transform.TransformPoint(capsuleCollider.center);
            }

            var sphereCollider = obj.GetComponentInChildren<SphereCollider>();
            if (sphereCollider != null)
            {
                return obj.transform.TransformPoint(sphereCollider.center);
            }

            return obj.transform.position;
        }

        /// <summary>
        /// Rotates point about pivot by Euler angles in degrees. Example: point (1,0,0), pivot at
        /// the origin and angles (0,90,0) give (0,0,-1).
        /// </summary>
        public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            var dir = point - pivot;
            dir = Quaternion.Euler(angles) * dir;
            point = dir + pivot;
            return point;
        }

        /// <summary>
        /// Tries up to 40 random points inside a sphere of radius range around center and returns
        /// the first one NavMesh.SamplePosition can snap to a NavMesh position within 1 unit, on
        /// any area. After 40 misses, result is Vector3.zero and false is returned.
        /// </summary>
        public static bool RandomPointInNavMesh(Vector3 center, float range, out Vector3 result)
        {
            for (var i = 0; i < 40; i++)
            {
                var randomPoint = center + Random.insideUnitSphere * range;
                if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out var hit, 1.0f, UnityEngine.AI.NavMesh.AllAreas))
                {
                    result = hit.position;
                    return true;
                }
            }
            result = Vector3.zero;
            return false;
        }
    }
}
