/*
 * Declares a bool flag and a long limit, both settable.
 */
namespace SoldeRo
{
    public interface IOverageRequest
    {
        bool IsConsumptionOverageAllowed { get; set; }

        long MaxConsumptionOverage { get; set; }
    }
}
