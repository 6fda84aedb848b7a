/*
 * Stores one string on AirGapDto through a property that reads and writes a private field
 * unchanged.
 */
namespace SoldeRo.Dto;

using System.Runtime.Serialization;
using Newtonsoft.Json;

internal partial class AirGapDto
{
    private string airGapRequest;

    public string AirGapRequest
    {
        get => airGapRequest;
        set => airGapRequest = value;
    }
}
