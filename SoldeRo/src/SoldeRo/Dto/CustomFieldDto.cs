using System;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
  /// <summary>
  /// Structure for custom fields.
  /// </summary>
  [DataContract]
  internal class CustomFieldDto
  {
    /// <summary>
    /// The name.
    /// </summary>
    [DataMember(Name = "name", IsRequired = true)]
    public string Name { get; set; }

    /// <summary>
    /// The value.
    /// </summary>
    [DataMember(Name = "value", IsRequired = true)]
    public string Value { get; set; }

    /// <summary>
    /// The data type.
    /// </summary>
    [DataMember(Name = "data_type", IsRequired = false)]
    public string ValueType { get; set; }
  }
}
