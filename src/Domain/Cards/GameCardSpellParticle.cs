/*
 * Describes one particle effect of a card spell for Newtonsoft.Json, storing the effect name,
 * target following and position under short keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    public class GameCardSpellParticle
    {
        [JsonProperty("en")] public string EffectName;
        [JsonProperty("ft")] public bool FollowTarget;
        /// <summary>
        /// StringEnumConverter writes the position as its enum member name rather than its number.
        /// </summary>
        [JsonProperty("ps"), JsonConverter(typeof(StringEnumConverter))] public GameCardSpell.ParticlePositions Position;

        public GameCardSpellParticle()
        {
        }

        public GameCardSpellParticle(string effectName, bool followTarget, GameCardSpell.ParticlePositions position)
        {
            EffectName = effectName;
            FollowTarget = followTarget;
            Position = position;
        }
    }
}
