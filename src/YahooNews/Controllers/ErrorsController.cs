/*
 * Console menu over the stored error rows. It prints every row or deletes every row, and AddError
 * stores a new row from a description and a type. Menu redraws ErrorsMenu until the user picks
 * Back, and the methods share no state beyond the database.
 */
using System;
using System.Linq;
using YahooNews.SymbolicRegression.Models;

namespace YahooNews.Controllers
{
    internal class ErrorsController
    {
        /// <summary>
        /// Menu of errors
        /// </summary>

        public static void Menu()
        {
            // The loop body is empty because ErrorsMenu does the work. It returns false only for
            // option 3, which ends the loop.
            while (ErrorsMenu())
            {

            }
        }

        static bool ErrorsMenu()
        {
            Console.Clear();
            Console.WriteLine("Choose an option:");
            Console.WriteLine("1) Print errors.");
            Console.WriteLine("2) Delete errors.");
            Console.WriteLine("3) Back.");
            Console.Write("\r\nSelect an option: ");


            switch (Console.ReadLine())
            {
                case "1":
                    PrintErrors(); return true;
                case "2":
                    DeleteErrors(); return true;
                case "3":
                    return false;
                default:
                    // Any other input, including an empty line, just redraws the menu.
                    return true;
            }
        }

        public static void DeleteErrors()
        {
            // Each call creates its own context and disposes of it on return.
            using yahooEntities entities = new yahooEntities();
            // The always-true filter selects every row, so the whole table is marked for removal.
            // Nothing is deleted until SaveChanges runs.
            entities.error.RemoveRange(entities.error.Where(e=>true));
            entities.SaveChanges();
        }

        public static void AddError(string description, string type)
        {
            using yahooEntities entities = new yahooEntities();
            entities.error.Add(new error { description=description,type=type});
            entities.SaveChanges();
        }

        public static void PrintErrors()

        {
            using yahooEntities entities = new yahooEntities();
            // No ordering is applied, so rows print in query order. With no rows, only the prompt
            // appears.
            foreach (var error in entities.error)

            {
                Console.WriteLine("\nDate: {0}" , error.datetime);
                Console.WriteLine("Type: {0}", error.type);
                Console.WriteLine("Description: {0}", error.description);
            }
            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();
        }

    }
}
