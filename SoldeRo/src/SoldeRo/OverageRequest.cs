/*
 * COM-visible request stating whether consumption overage is allowed and how large it may be.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo;

[Serializable]
[ClassInterface(ClassInterfaceType.None)]
[Guid("89605DA9-C86B-43BA-9771-A0D1B04EDA52")]
[ComVisible(true)]
public class OverageRequest : IOverageRequest
{
	public bool IsConsumptionOverageAllowed { get; set; }
	public long MaxConsumptionOverage { get; set; }

	/// <summary>
	/// Chains to the two-argument constructor, so a default request disallows overage and has a
	/// zero maximum.
	/// </summary>
	public OverageRequest() : this(false, 0)
	{
	}

	public OverageRequest(bool IsOverageAllowed, long MaxOverage)
	{
		this.IsConsumptionOverageAllowed = IsOverageAllowed;
		this.MaxConsumptionOverage = MaxOverage;
	}

}
