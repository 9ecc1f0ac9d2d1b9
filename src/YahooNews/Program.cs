/*
 * Console entry point that keeps showing a numbered menu and passes each choice to a controller's
 * Menu, returning to the menu afterwards. Only option 6 ends the program.
 */
using System;
using System.Data.Entity;

namespace YahooNews
{
    class Program
    {
        public static void Main(string[] args) {
            // Here true means keep looping; MainMenu returns false only for "6".
            bool exit = true;
            while (exit) {
                exit = MainMenu();
            }
        }

        static bool MainMenu() {
            Console.Clear();
            Console.WriteLine("Choose an option:");
            Console.WriteLine("1) News.");
            Console.WriteLine("2) Messages.");
            Console.WriteLine("3) Tracing.");
            Console.WriteLine("4) Errors.");
            Console.WriteLine("5) Metaheuristics.");
            Console.WriteLine("6) Exit.");
            Console.Write("\r\nSelect an option: ");

            switch (Console.ReadLine()) {
                case "1":
                    Controllers.NewsController.Menu();
                    return true;
                case "2":
                    Controllers.MessagesController.Menu();
                    return true;
                case "3":
                    Controllers.TracingController.Menu();
                    return true;
                case "4":
                    Controllers.ErrorsController.Menu();
                    return true;
                case "5":
                    Controllers.HeuristicResultController.Menu();
                    return true;
                case "6":
                    return false;
                // Any other input just redraws the menu, because Console.Clear runs on each pass.
                default:
                    return true;
            }
        }
    }
}
