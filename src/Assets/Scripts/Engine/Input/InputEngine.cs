/*
 * Reads the CF2Input virtual controls on each Update call into public fields: raw movement axes,
 * whether attack is held, whether roll was pressed this frame, and at most one spell cast.
 * InitSpells must run first to give each of the eight cast slots a mode; until then no cast is
 * reported.
 */
using Zenvodor.XQuestARPG1.Domain.Cards;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Engine.Input
{
    public class InputEngine
    {
        private const int SPELLS_COUNT = 8;

        public float InputHorizontal;
        public float InputVertical;
        public bool InputAttack;
        public bool InputRoll;
        public bool InputCast;
        /// <summary>
        /// 1-based slot of the last cast. This field and CastOptionType keep their old values on
        /// frames without a cast, because only InputCast is reset.
        /// </summary>
        public int CastOption;
        public SpellsCastTypes CastOptionType;

        private SpellsCastTypes[] castTypes;

        public void Update()
        {
            InputHorizontal = ControlFreak2.CF2Input.GetAxisRaw("Horizontal");
            InputVertical = ControlFreak2.CF2Input.GetAxisRaw("Vertical");

            InputAttack = ControlFreak2.CF2Input.GetButton("Attack");
            InputRoll = ControlFreak2.CF2Input.GetButtonDown("Roll");
            
            InputCast = false;
            if(castTypes != null && castTypes.Length > 0)
            {
                // The lowest firing slot wins, so pressing Cast2 and Cast5 together reports
                // CastOption 2.
                for(int i = 0; i < SPELLS_COUNT; i++)
                {
                    if(CheckCast(i))
                    {
                        InputCast = true;
                        CastOption = i + 1;
                        CastOptionType = castTypes[i];
                        break;
                    }
                }
            }
        }

        private bool CheckCast(int idx)
        {
            // Continuous slots fire on every frame the button is held; other modes fire only on
            // the frame it goes down.
            if (castTypes[idx] == SpellsCastTypes.Continuous)
            {
                return ControlFreak2.CF2Input.GetButton("Cast" + (idx + 1));
            }
            else
            {
                return ControlFreak2.CF2Input.GetButtonDown("Cast" + (idx + 1));
            }
        }

        public void InitSpells(List<GameCardSpell> spells)
        {
            castTypes = new SpellsCastTypes[SPELLS_COUNT];
            for(int i = 0; i < castTypes.Length; i++)
            {
                castTypes[i] = SpellsCastTypes.Disabled;
                // Slot i takes the first spell bound to button i + 1. For example, binding 3 fills
                // index 2, which is read from "Cast3". Toggle spells cast once per press.
                var sp = spells.Where(x => x.ButtonBinding == (i + 1)).FirstOrDefault();
                if (sp != null)
                {
                    castTypes[i] = sp.IsToggle ? SpellsCastTypes.OneTime : SpellsCastTypes.Continuous;
                }
            }
        } 

        public enum SpellsCastTypes
        {
            Disabled,
            Continuous,
            OneTime
        }
    }
}
