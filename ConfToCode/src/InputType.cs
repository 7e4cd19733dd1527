namespace ConfToCode
{
    // The names are the input file extensions
    public enum InputType
    {
        crb,
        crccs,
        crcqc,
        imf,
        js,
        mkr,
        crmkr,
        txt
    }
}
