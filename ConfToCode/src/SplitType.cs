namespace ConfToCode
{
    public enum SplitType
    {
        chars, // At most splitCount characters in each barcode
        codes  // splitCount barcodes
    }
}
