/*
 * Json.NET resolver that makes members from types outside "Zenvodor" namespaces report
 * ShouldSerialize as false, so they are not written.
 */
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Engine.Serializer
{
    /// <summary>
    /// custom property resolver logic here!
    /// </summary>
    public class IncludeIgnoreContractResolver : DefaultContractResolver
    {

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty prop = base.CreateProperty(member, memberSerialization);

            //Ignoramos clases externas a Zenvodor.* 
            if (!(member.DeclaringType.Namespace ?? string.Empty).StartsWith("Zenvodor"))
            {
                prop.ShouldSerialize = instance =>
                {
                    return false;
                };
            }

            // Clearing Ignored overrides ignores set by the base resolver, such as [JsonIgnore].
            prop.Ignored = false;
            return prop;
        }
    }
}
