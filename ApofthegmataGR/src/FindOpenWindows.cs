using System.Linq;
using System.Windows;

namespace ApofthegmataGR
{
    public static class FindOpenWindows
    {
        /// <summary>
        /// True when the application holds a window of type T named <paramref name="name"/>, or any
        /// window of type T when the name is empty.
        /// </summary>
        public static bool IsWindowOpen<T>(string name) where T : Window
        {
            return Application.Current.Windows.OfType<T>().Any(w => name == "" || w.Name == name);
        }
    }
}
