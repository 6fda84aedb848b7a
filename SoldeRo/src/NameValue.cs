/// <summary>
/// Mutable pair of strings holding its first constructor argument as Name and its second as Value;
/// the constructor assigns both fields before the setters because a struct must have every field
/// assigned before its members are used.
/// </summary>
internal struct NameValue
{
    private string name;

    private string value;

    public string Name
    {
        readonly get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    public string Value
    {
        readonly get
        {
            return this.value;
        }
        set
        {
            this.value = value;
        }
    }

    public NameValue(string moduleName, string assemblyFullName)
    {
        name = null;
        value = null;
        Name = moduleName;
        Value = assemblyFullName;
    }
}
