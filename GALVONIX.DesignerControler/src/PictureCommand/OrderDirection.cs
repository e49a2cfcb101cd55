namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// Describe the direction where to move the ZIndex of an item
    /// or a list of items.
    /// </summary>
    public enum OrderDirection
    {
        /// <summary>
        /// Move them to the back.
        /// </summary>
        ToBottom,
        /// <summary>
        /// Move them to the front.
        /// </summary>
        ToTop,
        /// <summary>
        /// Move them one (down) to the back.
        /// </summary>
        OneDown,
        /// <summary>
        /// Move them one (up) the the front.
        /// </summary>
        OneUp
    }

    /// <summary>
    /// Describe the direction for mirroring items.
    /// </summary>
    public enum MirrorDirection
    {
        /// <summary>
        /// The items are mirrored by the vertical line of the
        /// whole items.
        /// </summary>
        Horizontal,
        /// <summary>
        /// The items are mirrored by the horizontal line of the
        /// whole items.
        /// </summary>
        Vertical
    }
}
