using System;
using System.Threading;

namespace DaltaNor.Host
{
    public static class Program
    {
        public static void Main()
        {
            var app = Startup.Start();
            Console.Write(Screen.Render(app));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Screen.Execute(app, line))
                    break;
                // Lets the work a command started on other threads reach the page before it is shown.
                Thread.Sleep(300);
                Console.Write(Screen.Render(app));
            }
        }
    }
}
