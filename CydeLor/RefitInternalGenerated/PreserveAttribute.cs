/*
 * Declares an internal sealed marker attribute with no behavior of its own, usable on classes,
 * structs, interfaces, enums, delegates, constructors, methods, properties, fields and events,
 * carrying two boolean flags.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace CydeLor.RefitInternalGenerated
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by Refit's generated code", Scope = "type", Target = "CydeLor.RefitInternalGenerated.PreserveAttribute")]
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    sealed class PreserveAttribute : Attribute
	{
		/// <summary>
		/// These are public fields rather than properties, so either can be set as a named argument
		/// where the attribute is applied, as in [Preserve(AllMembers = true)].
		/// </summary>
		public bool AllMembers;
		public bool Conditional;
    }
}
