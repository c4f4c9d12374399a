using System;
using SoltaRix.Enums;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Maps the ID card templates of the SDK to card types.
    /// </summary>
    public static class IDCardHelper
    {
        /// <summary>
        /// Returns the card type whose name equals the template name (case ignored); an empty or
        /// unknown name gives None.
        /// </summary>
        public static IDCardTypeEnum GetIDCardEnumByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return IDCardTypeEnum.None;
            IDCardTypeEnum result;
            if (Enum.TryParse(name.Trim(), true, out result) && Enum.IsDefined(typeof(IDCardTypeEnum), result))
                return result;
            return IDCardTypeEnum.None;
        }
    }
}
