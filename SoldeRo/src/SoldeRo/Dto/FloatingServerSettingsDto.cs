using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
  [DataContract]
  internal class FloatingServerSettingsDto
  {
    /// <summary>
    /// The lifespan of an activation creation.
    /// </summary>
    [DataMember(Name = "registration_expiry_minutes")]
    public uint FloatingTimeout { get; set; }

    /// <summary>
    /// Floating servers list.
    /// </summary>
    [DataMember(Name = "servers")]
    public string[] Servers { get; set; }
  }
}
