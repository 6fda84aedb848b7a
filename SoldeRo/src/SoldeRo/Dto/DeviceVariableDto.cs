using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
  [DataContract]
  internal class DeviceVariableDto
  {
    [DataMember(Name = "need_update", IsRequired = false, EmitDefaultValue = false)]
    public bool NeedUpdate;

    /// <summary>
    /// Name of the variable
    /// </summary>
    [DataMember(Name = "variable", IsRequired = true)]
    public string Name { get; set; }

    [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
    public int Id;

    /// <summary>
    /// Value of the variable
    /// </summary>
    [DataMember(Name = "value", IsRequired = true)]
    public string Value { get; set; }

    /// <summary>
    /// The value of when the variable was last updated
    /// </summary>
    [DataMember(Name = "created_at", IsRequired = false, EmitDefaultValue = false)]
    public string DateTimeUpdated { get; set; }

    /// <summary>
    /// Leaves NeedUpdate false and Id zero, so neither is written when serialized.
    /// </summary>
    internal DeviceVariableDto() { }

    /// <summary>
    /// A variable built here has NeedUpdate true and Id 0. Because of EmitDefaultValue false,
    /// need_update is written and the zero Id is omitted.
    /// </summary>
    internal DeviceVariableDto(string name, string value)
    {
      NeedUpdate = true;
      Id = 0;
      Name = name;
      Value = value;
    }
  }
}
