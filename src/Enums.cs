namespace XFormDesigner.Framework
{
    /// <summary>
    /// The part of a control a style key belongs to. The controls send the standard keys (borders,
    /// colours, fonts and the like) with Padding and Margin to the inner wrap and the rest to the
    /// outer container.
    /// </summary>
    public enum StyleType
    {
        Standard,
        Padding,
        Margin,
        // Size and position keys, which stay on the outer container.
        Layout
    }

    public enum DisableBehavior
    {
        Disable,
        ReadOnly
    }
}

namespace XFormDesigner.Framework.Common
{
    public enum AttachmentBehavior
    {
        Normal
    }

    public enum XAppendMode
    {
        RemoveEmptyRow
    }

    public enum DateTimePickerType
    {
        Date,
        TimeHour,
        TimeMinutes,
        TimeMinutes15,
        TimeMinutes30
    }

    public enum XImageDisplayStyle
    {
        AutoScale
    }

    /// <summary>
    /// Default signs through the first send-to-node link; Custom through the link named by
    /// CustomActionName.
    /// </summary>
    public enum XActionType
    {
        Default,
        Custom
    }
}

namespace XFormDesigner.Framework.Web.UI
{
    public enum YZTextAlign
    {
        Left,
        Center,
        Right
    }

    public enum BarcodeFormat
    {
        CODE_128
    }
}
