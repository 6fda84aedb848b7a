/*
 * A custom field as a name, a value and an optional data type, all exchanged as strings.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    class CustomFieldDto
    {
        /// <summary>
        /// Name and value are required, so deserialization fails if either key is missing.
        /// data_type may be absent and then stays null. Value stays a string whatever data_type
        /// says.
        /// </summary>
        [DataMember(Name = "name", IsRequired = true)]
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

        [DataMember(Name = "data_type", IsRequired = false)]
        public string ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        private string _name;
        private string _value;
        private string _valueType;
    }
}
