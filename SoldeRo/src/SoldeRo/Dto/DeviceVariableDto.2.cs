/*
 * Device variable as a name/value pair with an optional update flag, id and creation time. The
 * two-argument constructor builds a new variable to send.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class DeviceVariableDto
    {
        /// <summary>
        /// With EmitDefaultValue false, a false flag and a zero id are left out of the serialized
        /// output.
        /// </summary>
        [DataMember(Name = "need_update", IsRequired = false, EmitDefaultValue = false)]
        public bool NeedUpdate;

        [DataMember(Name = "variable", IsRequired = true)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember(Name = "value", IsRequired = true)]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
        public int Id;

        [DataMember(Name = "created_at", IsRequired = false, EmitDefaultValue = false)]
        public string DateTimeUpdated
        {
            get { return _dateTimeUpdated; }
            set { _dateTimeUpdated = value; }
        }

        private string _name;
        private string _value;
        private string _dateTimeUpdated;

        internal DeviceVariableDto() { }
        internal DeviceVariableDto(string name, string value)
        {
            // Flags the variable for update and keeps Id at 0, so the serialized body carries
            // need_update true and no id field.
            NeedUpdate = true;
            Id = 0;
            Name = name;
            Value = value;
        }        
    }
}
