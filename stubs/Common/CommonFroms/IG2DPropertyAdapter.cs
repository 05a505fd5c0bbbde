// Stand-in for the CommonFroms control library (outside code): property editor adapters.
using System.Drawing.Design;
using System.Reflection;

namespace CommonFroms.G2D.DataGrid
{
    /// <summary>Gives the editor for the fields it accepts.</summary>
    public interface IG2DPropertyAdapter
    {
        /// <summary>The editor for this field of owner, or null when the adapter does not take the field.</summary>
        UITypeEditor GetEditor(FieldInfo field, object owner);
    }
}
