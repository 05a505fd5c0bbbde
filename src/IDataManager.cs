/*
 * Declares members for reading the selected object and tree root, looking up data by string id,
 * showing template dialogs and saving status.
 */
using CommonAI;
using CommonFroms;
using CommonLang;
using System.Windows.Forms;

namespace CommonAIEditor
{
    public interface IDataManager
    {
        object SelectedData { get; }
        TreeNode TreeRoot { get; }
        object GetNodeData(string id);
        object ShowSelectTemplateDialog(object obj);
        bool ShowSelectTemplateIDDialog(object obj, out int id);
        void SaveEditorStatus();
    }
}
