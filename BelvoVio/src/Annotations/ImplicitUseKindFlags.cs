/*
 * Bit flags for kinds of implicit use, meant to be combined with bitwise OR.
 */
namespace BelvoVio.Annotations
{

    [System.Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is 1 | 2 | 4 = 7, so InstantiatedNoFixedConstructorSignature (8) is left out of
        /// it.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature, 
        Access = 1, 
        Assign = 2, 
        InstantiatedWithFixedConstructorSignature = 4, 
        InstantiatedNoFixedConstructorSignature = 8, 
    }
}
