/*
 * Declares one part of D_CAl, holding only its empty public constructor.
 */
namespace Zalratix
{
    public partial class D_CAl
    {
        public D_CAl()
        {
            
        }
    }
}
