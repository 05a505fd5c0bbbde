// Stand-in for the GameEditorPlugin library (outside code): the root resource paths resolve against.
namespace GameEditorPlugin.Utils
{
    public static class DefaultResourceLoader
    {
        public static string Root { get; private set; }

        public static void SetRoot(string root)
        {
            Root = root;
        }
    }
}
