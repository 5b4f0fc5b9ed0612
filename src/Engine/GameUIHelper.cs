/*
 * Turns gameplay events into floating HUD text and builds a quest dialogue transcript. The
 * character-based CreateTextEffect swaps damage kinds for their hero versions when the target is
 * the hero, then calls the follow-based overload. That overload picks a color and a text (a
 * localized word or the number) and pushes it to the game scene's world-space character flash.
 * CreateToast sends a plain message to the scene's toast flash, and GetDialoguesText joins quest
 * task lines into one rich-text string.
 */
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Engine
{
    public class GameUIHelper
    {
        /// <summary>
        /// Kinds of floating text. In the follow-based CreateTextEffect, each kind selects a color,
        /// and some also select a plus sign or a localized word.
        /// </summary>
        public enum HudEffectTextTypes
        {
            Damage,
            HeroDamage,
            Gold,
            Heal,
            RestoreMagic,
            Stun,
            Trap,
            Miss,
            Dodge,
            CriticalDamage,
            HeroCriticalDamage,
            LevelUp,
            Absorbed
        }

        public static void CreateTextEffect(HudEffectTextTypes textType, CharBaseController target, int value)
        {
            // Only a hero target changes the type, so damage on the hero gets its own color (red
            // for plain damage), while other characters keep the ordinary kinds.
            if (target is HeroController)
            {
                // Damage at hero
                if (textType == HudEffectTextTypes.Damage) textType = HudEffectTextTypes.HeroDamage;

                // Critical damage at hero
                if (textType == HudEffectTextTypes.CriticalDamage) textType = HudEffectTextTypes.HeroCriticalDamage;
            }

            CreateTextEffect(textType, target.scoreFlashFollow, value);
        }

        public static void CreateTextEffect(HudEffectTextTypes textType, ScoreFlashFollow3D follow, int value)
        {
            // Channels are written on a 0–255 scale here and are normalized once, further down,
            // before the color is used.
            Color color = new Color(255, 255, 255);
            var isHero = false;
            var withSignal = false;

            var extraText = string.Empty;

            if (textType == HudEffectTextTypes.Damage)
                color = new Color(255, 255, 255);
            else if (textType == HudEffectTextTypes.HeroDamage)
                color = new Color(240, 0, 0);
            else if (textType == HudEffectTextTypes.Gold)
            {
                // Gold, Heal and RestoreMagic set withSignal so that positive amounts are shown
                // with a leading plus.
                withSignal = true;
                color = new Color(255, 255, 0);
            }
            else if (textType == HudEffectTextTypes.Heal)
            {
                withSignal = true;
                color = new Color(31, 250, 52);
            }
            else if (textType == HudEffectTextTypes.RestoreMagic)
            {
                withSignal = true;
                color = new Color(120, 219, 240);
            }
            else if (textType == HudEffectTextTypes.Stun)
            {
                color = new Color(50, 255, 70);
            }
            else if (textType == HudEffectTextTypes.Trap)
            {
                color = new Color(180, 10, 10);
            }
            else if (textType == HudEffectTextTypes.Miss)
            {
                color = new Color(255, 132, 0);
                // Miss, Dodge and Absorbed show a localized word in place of the number, so value
                // is not shown for them.
                extraText = XRes.GetString("gameHudMiss");
            }
            else if (textType == HudEffectTextTypes.Dodge)
            {
                color = new Color(10, 251, 33);
                extraText = XRes.GetString("gameHudDodge");
            }
            else if (textType == HudEffectTextTypes.CriticalDamage)
            {
                color = new Color(255, 3, 245);
            }
            else if (textType == HudEffectTextTypes.HeroCriticalDamage)
            {
                color = new Color(255, 3, 245);
            }
            else if (textType == HudEffectTextTypes.LevelUp)
            {
                color = new Color(0, 255, 255);
            }
            else if (textType == HudEffectTextTypes.Absorbed)
            {
                color = new Color(10, 251, 33);
                extraText = XRes.GetString("gameHudAbsorbed");
            }

            // The number text is built whenever no word was set, including when the lookup
            // returned empty. Heal with 25 gives "+25", Damage with 25 gives "25", and a zero or
            // negative amount never gets a plus.
            if (string.IsNullOrEmpty(extraText))
                extraText = (withSignal && value > 0 ? "+" : string.Empty) + value.ToString();

            // Scales the color to Unity's 0–1 range with full alpha; the Miss color (255, 132, 0)
            // becomes about (1, 0.52, 0).
            color = new Color(color.r / 255.0f, color.g / 255.0f, color.b / 255.0f, 1);

            if (textType == HudEffectTextTypes.Damage)
                isHero = true;

            GameScene.Instance.ScoreFlashCharacter.PushWorld(follow, extraText, color);
        }


        public static void CreateToast(string message)
        {
            GameScene.Instance.ScoreFlashToast.PushLocal(message);
        }

        public static string GetDialoguesText(List<QuestTaskInfo> tasks)
        {
            StringBuilder sb = new StringBuilder();

            if (tasks != null && tasks.Count > 0)
            {
                foreach (var task in tasks)
                {
                    if (task.Lines != null && task.Lines.Count > 0)
                    {
                        foreach (var dialogue in task.Lines)
                        {
                            // Each dialogue line is preceded by the speaker's name in bold orange
                            // rich text; tasks without lines add nothing.
                            sb.AppendLine("<b><color=#ff8b07FF>" + QuestsHelper.GetCharName(dialogue) + "</color></b>");
                            sb.AppendLine(dialogue.LineText);
                        }
                        // A blank line, a dash and another blank line separate one task's dialogue
                        // from the next.
                        sb.AppendLine(" ");
                        sb.AppendLine("-");                       
                        sb.AppendLine(" ");                        
                    }
                }
            }

            // Cuts the last six characters, which with a one-character line ending are exactly the
            // final " ", "-", " " separator. If no task had lines, the builder is empty and
            // nothing is cut.
            if (sb.Length > 6)
                sb.Length -= 6;

            return sb.ToString();
        }
    }
}
