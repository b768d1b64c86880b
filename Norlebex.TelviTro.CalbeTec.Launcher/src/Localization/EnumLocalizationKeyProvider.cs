/*
 * Derives translation keys for enum values in two steps. A namespace part is built from the enum's
 * full type name, optionally tagged with an alternative meaning, and then the value name plus a
 * suffix for the translation type is appended. The instance method used by the translation manager
 * delegates to the static overloads.
 */
using System;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Localization;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Localization
{
    /// <summary>
    /// Builds translation keys for enum values. For example, Norlebex.Chinook.X.Color.Red with
    /// DescriptionField gives "Enums.X.Color.Red.Description".
    /// </summary>
    public class EnumLocalizationKeyProvider : IEnumLocalizationKeyProvider
    {
        public string GetEnumValueLocalizationKey(object enumValue, EnumTranslationType translationType, string alternativeMeaning)
        {
            Guard.ArgumentNotNull(enumValue, "enumValue");

            // A null or empty alternativeMeaning selects the plain namespace; any other text adds
            // "_meaning". For example, Norlebex.Chinook.X.Color with "Alt", value Red and
            // ShortDescriptionField gives "Enums.X.Color_Alt.Red.Short".
            var enumLocalizationNamespace = string.IsNullOrEmpty(alternativeMeaning) ? GetEnumLocalizationNamespaceFromType(enumValue.GetType()) : GetEnumLocalizationNamespaceFromType(enumValue.GetType(), alternativeMeaning);
            return GetEnumValueLocalizationKey(enumLocalizationNamespace, enumValue, translationType);    
        }
        
        public static string GetEnumLocalizationNamespaceFromType(Type type)
        {
            Guard.ArgumentNotNull(type, "type");

            string typeName = type.FullName;

            if(string.IsNullOrEmpty(typeName))
            {
                return string.Empty;
            }

            // Types outside that prefix keep their full name. For example, System.DayOfWeek gives
            // "Enums.System.DayOfWeek.", so Monday with the default type gives
            // "Enums.System.DayOfWeek.Monday". Replace swaps every occurrence of the prefix, not
            // only the leading one. Nested enums keep the '+' that FullName uses.
            return typeName.StartsWith("Norlebex.Chinook.")  ? typeName.Replace("Norlebex.Chinook.", "Enums.") + "." : "Enums." + typeName + ".";
        }

        public static string GetEnumLocalizationNamespaceFromType(Type type, string alternativeMeaning)
        {
            Guard.ArgumentNotNull(type, "type");
            Guard.ArgumentNotNullOrEmpty(alternativeMeaning, "alternativeMeaning");

            string typeName = type.FullName;

            // With no full name the namespace is empty, so the key starts directly with the value
            // name.
            if (string.IsNullOrEmpty(typeName))
            {
                return string.Empty;
            }

            return typeName.StartsWith("Norlebex.Chinook.") ? typeName.Replace("Norlebex.Chinook.", "Enums.") + "_" + alternativeMeaning + "." : "Enums." + typeName + "_" + alternativeMeaning + ".";
        }


        public static string GetEnumValueLocalizationKey(object enumValue, EnumTranslationType translationType)
        {
            Guard.ArgumentNotNull(enumValue, "enumValue");

            return GetEnumValueLocalizationKey(GetEnumLocalizationNamespaceFromType(enumValue.GetType()), enumValue, translationType);
        }

        public static string GetEnumValueLocalizationKey(string enumLocalizationNamespace, object enumValue, EnumTranslationType translationType)
        {
            Guard.ArgumentNotNull(enumLocalizationNamespace, "enumLocalizationNamespace");
            Guard.ArgumentNotNull(enumValue, "enumValue");

            // The value text comes from ToString, so an undefined value contributes its number and
            // a flags combination contributes "A, B". Any other translation type adds no suffix.
            switch (translationType)
            {
                case EnumTranslationType.DescriptionField:
                    return enumLocalizationNamespace + enumValue + ".Description";
                case EnumTranslationType.DescriptionTitleField:
                    return enumLocalizationNamespace + enumValue + ".DescriptionTitle";
                case EnumTranslationType.ShortDescriptionField:
                    return enumLocalizationNamespace + enumValue + ".Short";
                default:
                    return enumLocalizationNamespace + enumValue;
            }
        }
    }
}
