/*
 * Dresses a character model from a Hero's current equipment. MountEquipments destroys everything
 * under Model/Equipment and reactivates every child of Model. It then mounts the body, lower,
 * head, gloves and boots slots in turn. For each equipped item it instantiates prefabs from
 * LevelPrefabs under Model/Equipment, binds their skinned renderers to the body part's skeleton,
 * hides replaced or listed parts and swaps set textures. A missing model part, a missing skinned
 * renderer or a prefab without one throws, and the remaining slots are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class HeroInitializer
    {
        public static void MountEquipments(GameObject controller, Hero hero)
        {
            // Clearing old equipment and reenabling every part undoes the previous mount,
            // including parts it hid, so each call starts from the bare model.
            RemoveCurrentEquipments(controller);
            EnableAllParts(controller);            
            MountEquipment(controller, hero, XQConsts.EquipSlots.Body, "body");
            MountEquipment(controller, hero, XQConsts.EquipSlots.Lower, "lower");

            MountEquipment(controller, hero, XQConsts.EquipSlots.Head, "head");

            MountEquipment(controller, hero, XQConsts.EquipSlots.Gloves, "gloves");
            MountEquipment(controller, hero, XQConsts.EquipSlots.Boots, "boots");
        }

        private static void MountEquipment(GameObject controller, Hero hero, XQConsts.EquipSlots slot, string modelPart)
        {
            MountEquipment(controller, hero, slot, modelPart, false);
        }

        private static void MountEquipment(GameObject controller, Hero hero, XQConsts.EquipSlots slot, string modelPart, 
            bool isLowerFromBody)
        {
            // The part and its SkinnedMeshRenderer are checked before the slot is read, so a
            // missing part throws even for an empty slot.
            Transform partModel = controller.transform.Find("Model/" + modelPart);
            if (partModel == null) throw new Exception("BODY PART NOT FOUND: " + modelPart);

            var sourceRenderer = partModel.GetComponent<SkinnedMeshRenderer>();
            if (sourceRenderer == null) throw new Exception("SKINNED RENDERER NOT FOUND: " + modelPart);

            //mount equipment
            var equip = hero.GetCurrentEquipment(slot);
            // When the item includes a lower piece and this is not already that pass, the method
            // calls itself once more for the lower part with isLowerFromBody true, which stops
            // further recursion.
            if (equip != null)
            {
                var isFemale = hero.IsFemale;
                Transform partEquipment = controller.transform.Find("Model/Equipment");
                // The prefab list is looked up from the item, IsFemale and the isLowerFromBody
                // flag; null entries are logged and skipped.
                List<GameObject> prefabs = LevelPrefabs.GetEquipmentPrefabs(equip, isFemale, isLowerFromBody);

                for (int i = 0; i < prefabs.Count; i++)
                {
                    var prefab = prefabs[i];
                    if (prefab != null)
                    {
                        var newEquip = GameObject.Instantiate(prefab, partEquipment.transform);
                        // Position and rotation are reset so the prefab sits at the equipment
                        // node's origin, and it takes that node's layer.
                        newEquip.transform.position = Vector3.zero;
                        newEquip.transform.localPosition = Vector3.zero;
                        newEquip.transform.localRotation = Quaternion.identity;
                        newEquip.layer = partEquipment.gameObject.layer;

                        //applying skinned renderer
                        SkinnedMeshRenderer[] renderers = newEquip.GetComponentsInChildren<SkinnedMeshRenderer>();
                        if (renderers == null || renderers.Length == 0)
                        {
                            throw new Exception("No SkinnedMeshRenderer in equipment");
                        }

                        foreach (var renderer in renderers)
                        {
                            //update renderer to path body skinned mesh renderer
                            if (renderer.bones == null ||
                                renderer.bones.Length == 0 ||
                                renderer.bones[0] == null)
                            {
                                // set bones
                                var bones = new List<Transform>();
                                // A renderer with no bones, or with a null first bone, gets the
                                // body part's bone array and root bone so it deforms with the
                                // character's skeleton. Renderers that already have bones are left
                                // as they are.
                                bones.AddRange(sourceRenderer.bones);
                                renderer.bones = bones.ToArray();
                                renderer.rootBone = sourceRenderer.rootBone;
                            }
                        }

                        //disable replaced part
                        var replacingModel = (isFemale ? equip.IsReplacingPartF : equip.IsReplacingPartM);
                        // The original body part is hidden according to the item's male or female
                        // flag; the check repeats for each prefab with the same result.
                        if (replacingModel)
                        {
                            partModel.gameObject.SetActive(false);
                        }

                        //apply set colors
                        foreach (var renderer in renderers)
                        {
                            ApplySetColors(equip, renderer);
                        }

                        //disable additional parts
                        DisableParts(controller, isFemale, equip.DisabledParts);
                    }
                    else
                    {
                        // The logged name is the equipment type plus _FB1 or _MB1 and the prefab
                        // index, for example TYPE_FB1 (1) for index 1 of a female item.
                        Debug.LogError("Equip prefab not found: " + equip.EquipmentType + (isFemale ? "_FB1" : "_MB1") + " (" + i + ")");
                    }
                }

                //automatic lower for body if any
                if (!isLowerFromBody && equip.IsIncludingLower)
                {
                    //do not mount it from body
                    //because it would load lowers from body again
                    MountEquipment(controller, hero, slot, "lower", true);
                }
            }
        }

        private static void ApplySetColors(GameCardEquipment equip, SkinnedMeshRenderer renderer)
        {
            // Only items with SetNumber above 0 change textures. Each texture name gets the suffix
            // _ plus SetNumber + 1: SetNumber 2 on texture armor loads Equipment/TEXTURES/armor_3
            // from Resources. A texture that is not found leaves the original in place.
            if (equip.SetNumber > 0)
            {
                // Reading renderer.materials gives this renderer its own material copies, so the
                // swap does not alter the shared material asset.
                var materials = renderer.materials;
                foreach (var mat in materials)
                {
                    if (mat.mainTexture != null) 
                    {
                        var textureName = mat.mainTexture.name;
                        textureName += "_" + (equip.SetNumber + 1);
                        var texture = Resources.Load<Texture>("Equipment/TEXTURES/" + textureName);
                        if (texture != null)
                        {
                            mat.mainTexture = texture;
                        }
                    }
                }
            }
        }

        private static void DisableParts(GameObject controller, bool isFemale, string disabledParts)
        {
            if (!string.IsNullOrEmpty(disabledParts))
            {
                // Entries are comma-separated, with empty entries dropped. An entry containing (f)
                // applies only to female heroes, with the marker removed. For example, a,b(f)
                // hides Model/a for males and both Model/a and Model/b for females. Names that are
                // not found are ignored.
                var tobeDisabled = disabledParts.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var part in tobeDisabled)
                {
                    var s = part;
                    if (s.Contains("(f)"))
                    {
                        if (isFemale)
                        {
                            s = s.Replace("(f)", string.Empty);
                        }
                        else
                        {
                            continue;
                        }
                    }

                    Transform partModel = controller.transform.Find("Model/" + s);
                    if (partModel != null)
                    {
                        partModel.gameObject.SetActive(false);
                    }
                }
            }
        }

        private static void RemoveCurrentEquipments(GameObject controller)
        {
            Transform partEquipment = controller.transform.Find("Model/" + "Equipment");
            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // the loop and every child is visited.
            for (int i = 0; i < partEquipment.childCount; i++)
            {
                GameObject.Destroy(partEquipment.GetChild(i).gameObject);
            }
        }

        private static void EnableAllParts(GameObject controller)
        {
            Transform modelObject = controller.transform.Find("Model");
            for (int i = 0; i < modelObject.childCount; i++)
            {
                modelObject.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
