/*
 * Exposes optional noise values, where a null property supplies no value.
 */
using System;

namespace Evolution.IndianHunter.Character
{
	public interface INoiseModifier
	{

		Nullable<float> AbsoluteValue { get; }

		Nullable<float> Damping { get; }
	}
}
