/*
 * Bit flags for collection access; UpdatedContent is 6 | 2 = 6, so it also carries
 * ModifyExistingContent's bit 2.
 */
namespace BelvoVio.Annotations
{
    [System.Flags]
    public enum CollectionAccessType
    {
        None = 0, 
        Read = 1, 
        ModifyExistingContent = 2, 
        UpdatedContent = 6 | 2, 
    }
}
