/*
 * Gives each control type its own converter with the plain defaults of TypeConverter, because
 * every class here has an empty body. A value converts to a string through its ToString. A string
 * cannot be converted back, because ConvertFrom throws NotSupportedException for it.
 * GetPropertiesSupported is false, so a property grid shows such a property as a single line that
 * does not expand, and no standard values are offered.
 */
using System.ComponentModel;

// The type converters the controls name in [TypeConverter]: each control converts as a plain
// component. They sit in the namespaces the control files import.

namespace XFormDesigner.Framework.ControlHelper
{
    /// <summary>
    /// Each converter has only the parameterless constructor, so TypeDescriptor creates it without
    /// the property's type. XStringFormConverter differs: its constructor takes the type it
    /// converts.
    /// </summary>
    public class XAddBlockButtonConverter : TypeConverter { }
    public class XExcelDataImportButtonConverter : TypeConverter { }
    public class XSelectOUButtonConverter : TypeConverter { }
    public class XTaskStatusConverter : TypeConverter { }
}

namespace XFormDesigner.Framework.Data
{
    public class XLabelConverter : TypeConverter { }
    public class XListBoxConverter : TypeConverter { }
}

namespace XFormDesigner.Framework.Sys
{
    public class XHistoryFormLinkConverter : TypeConverter { }
    public class XImageAttachmentConverter : TypeConverter { }
    public class XPrintButtonConverter : TypeConverter { }
}

namespace XFormDesigner.Framework.Service
{
    public class XRangeValidatorConverter : TypeConverter { }
    public class XRegularExpressionValidatorConverter : TypeConverter { }
    public class XRequiredFieldValidatorConverter : TypeConverter { }
    public class XSignButtonConverter : TypeConverter { }
}

namespace XFormDesigner.Framework.Web.UI
{
    public class XAttachmentsConverter : TypeConverter { }
    public class XBarcodeConverter : TypeConverter { }
    public class XBrowserButtonConverter : TypeConverter { }
    public class XButtonConverter : TypeConverter { }
    public class XCheckBoxConverter : TypeConverter { }
    public class XCheckBoxListConverter : TypeConverter { }
    public class XChildFormLinkConverter : TypeConverter { }
    public class XDataBrowserButtonConverter : TypeConverter { }
    public class XDateTimePickerConverter : TypeConverter { }
    public class XDropDownListConverter : TypeConverter { }
    public class XExtJSControlConverter : TypeConverter { }
    public class XHtmlEditorConverter : TypeConverter { }
    public class XHyperLinkConverter : TypeConverter { }
    public class XRadioButtonConverter : TypeConverter { }
    public class XRadioButtonListConverter : TypeConverter { }
    public class XSelectUserButtonConverter : TypeConverter { }
    public class XSnapshotListConverter : TypeConverter { }
    public class XTextBoxConverter : TypeConverter { }
    public class XPoistionMapConverter : TypeConverter { }
}
