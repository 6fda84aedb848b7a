/*
 * Holds a device's variables as a list of DTOs and hands out DeviceVariable wrappers built from
 * them. Lookups and updates match names case-insensitively by lowercasing both sides, and
 * ToDtoArray exports the current list.
 */
using System;
using System.Collections.Generic;
using SoldeRo;
using SoldeRo.Dto;

class DeviceVariableList
{
    private List<DeviceVariableDto> _variables;

    public DeviceVariableList()
    {
        _variables = new List<DeviceVariableDto>();
    }

    /// <summary>
    /// Copies the array's elements into a new list, so later additions here do not touch the
    /// caller's array. The DTO objects themselves are still shared.
    /// </summary>
    public DeviceVariableList(DeviceVariableDto[] variables)
    {
        _variables = new List<DeviceVariableDto>(variables);
    }

    public DeviceVariableDto[] ToDtoArray()
    {
        return _variables.ToArray();
    }

    public DeviceVariable GetVariable(string variableName)
    {
        foreach (var variable in _variables)
            if (variable.Name.ToLower().Equals(variableName.ToLower()))
                return new DeviceVariable(variable);
        // When no name matches, this returns a DeviceVariable from the parameterless constructor,
        // which GetValue tests with IsEmpty so it can return an empty string.
        return new DeviceVariable();
    }

    public String GetValue(string variableName)
    {
        DeviceVariable variable = GetVariable(variableName);
        if (variable.IsEmpty())
            return string.Empty;
        return variable.Value;
    }

    public DeviceVariable[] GetVariables()
    {
        var variables = new List<DeviceVariable>();
        foreach (var variable in _variables)
            variables.Add(new DeviceVariable(variable));
        return variables.ToArray();
    }

    public void SetVariable(DeviceVariable variable)
    {
        if (variable == null)
        {
            throw new ArgumentNullException("variable", "Variable can't be null");
        }

        // A null or empty name is ignored without error. Otherwise the first DTO whose name
        // matches gets the new value and is flagged NeedUpdate, and a new DTO is appended only
        // when none matches.
        if (!string.IsNullOrEmpty(variable.Name))
        {
            foreach (var variableDto in _variables)
            {
                if (variableDto.Name.ToLower().Equals(variable.Name.ToLower()))
                {
                    variableDto.Value = variable.Value;
                    variableDto.NeedUpdate = true;
                    return;
                }
            }

            _variables.Add(new DeviceVariableDto(variable.Name, variable.Value));
        }
    }

    /// <summary>
    /// Swaps in a fresh list copied from the array, discarding all earlier entries along with any
    /// pending NeedUpdate flags.
    /// </summary>
    public void ReplaceAll(DeviceVariableDto[] variables)
    {
        _variables = new List<DeviceVariableDto>(variables);
    }
}
