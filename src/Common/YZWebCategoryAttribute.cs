using System;
using System.ComponentModel;

namespace XFormDesigner.Framework.Common
{
    //
    // Summary:
    //     Specifies the name of the category in which to group the property or event
    //     when displayed in a System.Windows.Forms.PropertyGrid control set to Categorized
    //     mode.
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.ReturnValue, AllowMultiple = false)]
    internal sealed class YZWebCategoryAttribute : CategoryAttribute
    {
        //
        // Summary:
        //     Initializes a new instance of the System.ComponentModel.CategoryAttribute class
        //     using the specified category string to define which category the property
        //     or event belongs, and to look up the localized category name.
        //
        // Parameters:
        //   category:
        //     A category name, also used to determine the localized category name.
        internal YZWebCategoryAttribute(string category) : base(category)
        {
        }

        //
        // Summary:
        //     Looks up a localized name for the given category.
        //
        // Parameters:
        //   value:
        //     The category to look up.
        //
        // Returns:
        //     The localized name of the category, or a null reference (Nothing in Visual
        //     Basic) if a localized name does not exist.
        protected override string GetLocalizedString(string value)
        {
            // Uses the base class's localized name first. Only when that returns null does it look
            // up "Category_" plus the category name through SR, and that result may also be null.
            string s = base.GetLocalizedString(value);
            if (s == null)
            {
                s = SR.GetString("Category_" + value);
            }
            return s;
        }
    }
}
