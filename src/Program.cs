/*
 * Starts the program by showing the converter form and running its message loop until the form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace CatalogConverter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormCatalogConverter());
        }
    }
}
