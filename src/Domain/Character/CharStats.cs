/*
 * Holds a character's four attributes as a base part and a user part, exposes each total as their
 * sum, and can produce a scaled copy. Only the user parts go into JSON, under short keys. Both the
 * JSON and the XML serializers skip the base parts, so after loading they stay zero until
 * something sets them again.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Character
{
public class CharStats
{
    [XmlIgnore]
    [JsonIgnore]
    public int BaseStr;
    
    [XmlIgnore]
    [JsonIgnore]
    public int BaseDex;
    
    [XmlIgnore]
    [JsonIgnore]
    public int BaseInt;
    
    [XmlIgnore]
    [JsonIgnore]
    public int BaseCon;

    /// <summary>
    /// User values are the only stats kept in JSON. The XML serializer also includes them because
    /// they carry no XmlIgnore.
    /// </summary>
    [JsonProperty("st")]
    public int UserStr;
    
    [JsonProperty("dx")]
    public int UserDex;
    
    [JsonProperty("in")]
    public int UserInt;
    
    [JsonProperty("cn")]
    public int UserCon;
    
    public CharStats()
    {
    }
    
        #region Properties
    
    /// <summary>
    /// Base stat plus user stat
    /// </summary>
    [XmlIgnore] [JsonIgnore]
    public int Str => BaseStr + UserStr;
    
    /// <summary>
    /// Base stat plus user stat
    /// </summary>
    [XmlIgnore] [JsonIgnore]
    public int Dex => BaseDex + UserDex;
    
    /// <summary>
    /// Base stat plus user stat
    /// </summary>
    [XmlIgnore] [JsonIgnore]
    public int Int => BaseInt + UserInt;
    
    /// <summary>
    /// Base stat plus user stat
    /// </summary>
    [XmlIgnore] [JsonIgnore]
    public int Con => BaseCon + UserCon;
    
        #endregion
        
    #region Methods
    
    /// <summary>
    /// Scales every base and user value by factor and rounds each one separately with
    /// Convert.ToInt32, which rounds halves to the even integer: with factor 1.25, 10 becomes 12
    /// (from 12.5) and 11 becomes 14 (from 13.75). A scaled value beyond the int range makes
    /// Convert throw OverflowException.
    /// </summary>
    public CharStats CloneWithIncrement(float factor)
    {
        CharStats result = new CharStats();
        result.BaseStr = Convert.ToInt32(BaseStr * factor);
        result.BaseDex = Convert.ToInt32(BaseDex * factor);
        result.BaseInt = Convert.ToInt32(BaseInt * factor);
        result.BaseCon = Convert.ToInt32(BaseCon * factor);
        result.UserStr = Convert.ToInt32(UserStr * factor);
        result.UserDex = Convert.ToInt32(UserDex * factor);
        result.UserInt = Convert.ToInt32(UserInt * factor);
        result.UserCon = Convert.ToInt32(UserCon * factor);
        
        return result;
    }
    
    #endregion
}
}
