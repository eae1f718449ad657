namespace SnapDriveSnapIn
{
    /// <summary>
    /// How a wizard page is framed: Exterior pages (welcome, finish) show the side bar image,
    /// Interior pages show only the title band above the page.
    /// </summary>
    public enum PageLayOut
    {
        None,
        Interior,
        Exterior
    }
}
