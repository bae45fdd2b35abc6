/*
 * Entry point: runs the WPF application on an STA thread and shows MainWindow.
 */
using System;
using System.Windows;

namespace belreren
{
    public class App : Application
    {
        [STAThread]
        public static void Main() => new App().Run(new MainWindow());
    }
}
