/*
 * Declares the flag and value enums of the annotations namespace. In the flag enums, composite
 * members are built by OR-ing single-bit members, so one composite covers several of them.
 */
using System;

// ReSharper disable once CheckNamespace
#pragma warning disable 1591 // Members are not documented

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is 1|2|4 = 7, so it includes every kind except
        /// InstantiatedNoFixedConstructorSignature (8).
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }

    public enum AssertionConditionType
    {
        IS_TRUE,
        IS_FALSE,
        IS_NULL,
        IS_NOT_NULL
    }

    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// UpdatedContent is 2|4 = 6, so a test for the ModifyExistingContent bit also succeeds on
        /// it.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }
}
#pragma warning restore 1591
