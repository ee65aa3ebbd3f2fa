/*
 * Contract for any type that resolves a named parameter to string.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface	ILocalizationParamsManager
	{
		string			GetParameterValue( string Param );
	}
}
