namespace ConfToCode
{
    // The names are the output file extensions
    public enum OutputType
    {
        png,
        tif,
        jpg
    }
}
