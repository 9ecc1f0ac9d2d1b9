/*
 * Console menu that scores the stored messages of one context with a saved text formula and
 * measures how far the score order strays from their stored positions; it can also start a
 * SymbolicRegression run. PrintHeuristicResultOrder loads a heuristicresult by id, takes that
 * context's first numMessages messages by position, scores each with FormulaResult, sorts them by
 * score and sums each message's displacement. FormulaResult turns the formula into a number: it
 * replaces every VarType name with the value from GetValueByVarType, which uses GetLastSums for
 * the _last kinds, and then evaluates the text with mXparser. GetMaxError prints the displacement
 * sum of a fully reversed list of a chosen length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YahooNews.Metaheuristics;
using org.mariuszgromada.math.mxparser;
using YahooNews.Metaheuristics.Models;

namespace YahooNews.Controllers
{
    /// <summary>
    /// Every member is static and no fields are kept, so calls share nothing but the database.
    /// </summary>
    class HeuristicResultController
    {
        public static void Menu()
        {
            // Repeats until MetaheuristicsMenu returns false, which only option 3 does.
            while (MetaheuristicsMenu()) { }
        }
        static bool MetaheuristicsMenu()
        {
            Console.Clear();
            Console.WriteLine("Choose an option:");
            Console.WriteLine("1) Print metaheuristics result order.");
            Console.WriteLine("2) Run genetic algorithm.");
            Console.WriteLine("3) Back.");
            Console.Write("\r\nSelect an option: ");

            switch (Console.ReadLine())
            {
                case "1":
                    PrintHeuristicResultOrder(); return true;
                case "2":
                    // A new SymbolicRegression object is made each time option 2 is chosen, and
                    // Setup runs on it before the menu is drawn again.
                    Metaheuristics.SymbolicRegression sr = new Metaheuristics.SymbolicRegression();
                    sr.Setup(); return true;
                case "3":
                    return false;
                // Option 4 is not in the printed list but still runs GetMaxError. Its return value
                // is dropped.
                case "4":
                    GetMaxError();
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Prints order of messages
        /// </summary>

        public static void PrintHeuristicResultOrder()
        {

            Console.WriteLine("Set metaheuristic result ID:");
            string id_string = Console.ReadLine();
            // If the input is not an integer, TryParse leaves id at 0, and that id is looked up
            // like any other. The not-found message echoes the raw text instead.
            int id = 0; int.TryParse(id_string, out id);

            using yahooEntities entities = new yahooEntities();

            // When no heuristicresult has this id, that is said and nothing else is printed.
            heuristicresult hr = entities.heuristicresult.Where(h => h.id == id).FirstOrDefault();
            if (hr == null)
            {
                Console.WriteLine("No metaheuristic result has the ID {0}", id_string);
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey();
                return;
            }

            // Only messages of the result's context are taken, sorted by stored position, and at
            // most numMessages of them. For example, with numMessages 3 and five messages at
            // positions 1 to 5, those at 1, 2 and 3 are kept. A message's index in expMess is
            // therefore its expected rank.
            List<message> expMess = entities.message.Where(m => m.contextId == hr.context).OrderBy(m => m.position).Take(hr.numMessages).ToList();

            // Pairs each score with its message so the list can be reordered by score without
            // losing the message.
            List<(double, message)> orderList = new List<(double, message)>();

            foreach (var message in expMess)
            {

                // Scores are added in expMess order, so before sorting orderList lines up index
                // for index with expMess.
                orderList.Add((FormulaResult(hr.expression, message), message));

                
            }

            // Sorts lowest score first. LINQ OrderBy is stable, so messages with equal scores keep
            // their position order.
            orderList = orderList.OrderBy(pm => pm.Item1).ToList();

            // Total displacement between the stored order and the score order.
            int sum = 0;

            foreach (var o in orderList)
            {
                Console.WriteLine("Message ID: {0}", o.Item2.messageId);
                // 1-based rank by stored position, from the message's index in expMess.
                Console.WriteLine("Position: {0}", expMess.IndexOf(o.Item2)+1);
                // 1-based rank by score. IndexOf compares the tuples by value and returns the
                // first equal pair.
                Console.WriteLine("Position in algorithm: {0}", orderList.IndexOf(o)+1);
                // Recomputes the score from the same formula and message rather than reading
                // o.Item1, giving the value that decided the sort.
                Console.WriteLine("Score in algorithm: {0}\n", FormulaResult(hr.expression, o.Item2));

                // Adds how far this message moved, using 0-based indexes in both lists. For
                // example, three messages whose scores reverse their order add 2 + 0 + 2 = 4, and
                // identical orders add 0.
                sum += Math.Abs(orderList.IndexOf(o)- expMess.IndexOf(o.Item2));
            }
            // 0 means the formula reproduces the stored order exactly. GetMaxError gives the value
            // for a fully reversed list of the same length.
            Console.WriteLine("Error obtained: {0}", sum);

            Console.WriteLine("Press any key to continue...");
            Console.ReadKey();
        }
        /// <summary>
        /// Returns the value of the formula using the vars of the message
        /// </summary>
        /// <param name="formula">Formula to be solved</param>
        /// <param name="message">Message to be calculated</param>
        public static double FormulaResult(string formula, message message)
        {
            // Names of every VarType member; each name is the text searched for in the formula.
            string[] varsEnumList = Enum.GetNames(typeof(VarType));

            // result holds the formula as text until every variable name has been replaced by a
            // number.
            var result = formula;

            //replaces each var of the expression with the valued obtained from the DB
            for (int i = 0; i < varsEnumList.Length; i++)
            {
                // Turns the name back into its enum value so GetValueByVarType can read the
                // matching message field.
                VarType varType = (VarType)Enum.Parse(typeof(VarType), varsEnumList[i]);
                // Every occurrence of the name is replaced by the value's ToString text. For
                // example, with reactionStats_upVoteCount at 12, "2*reactionStats_upVoteCount"
                // becomes "2*12".
                result = result.Replace(varsEnumList[i], GetValueByVarType(varType, message).ToString());
            }
            // timestamp is not read through GetValueByVarType, so it is substituted on its own
            // after the VarType names.
            result = result.Replace("timestamp", message.timestamp.ToString());
            // Double.ToString follows the current culture, which may write a comma as the decimal
            // separator. Turning commas into points gives mXparser numbers it reads, so "0,5"
            // becomes "0.5".
            result = result.Replace(",", ".");

            // By now the text should hold only numbers and operators. calculate evaluates it and
            // returns a double.
            Expression expression = new Expression(result);

                return expression.calculate();
        }

        /// <summary>
        /// Maps a VarType to a number from the message. Nullable counters count as 0, and the _last
        /// kinds are step totals from GetLastSums. The mapping matches
        /// ComputationManager.GetVarValue case for case, so both scorers read the same inputs.
        /// </summary>
        public static double GetValueByVarType(VarType varType, message message)
        {
            switch (varType)
            {
                case VarType.lastActivity_activityAt: return message.lastActivity_activityAt;
                case VarType.meta_author_numMessages: return message.meta_author_numMessages ?? 0;
                case VarType.meta_createdAt: return message.meta_createdAt;
                case VarType.reactionStats_abuseVoteCount: return message.reactionStats_abuseVoteCount ?? 0;
                case VarType.reactionStats_downVoteCount: return message.reactionStats_downVoteCount ?? 0;
                case VarType.reactionStats_replyCount: return message.reactionStats_replyCount ?? 0;
                case VarType.reactionStats_upVoteCount: return message.reactionStats_upVoteCount ?? 0;
                case VarType.reactionStats_abuseVoteCount_last: return GetLastSums("abuse", message);
                case VarType.reactionStats_downVoteCount_last: return GetLastSums("down", message);
                case VarType.reactionStats_replyCount_last: return GetLastSums("reply", message);
                case VarType.reactionStats_upVoteCount_last: return GetLastSums("up", message);
                // Any VarType without a case here puts 0 into the formula.
                default: return 0;
            }
        }

        /// <summary>
        /// Duplicates ComputationManager.GetLastSums over the same window, step120 through step143,
        /// with the same null-as-zero handling.
        /// </summary>
        public static double GetLastSums(string type, message message)
        {
            // type picks one of four counters. Each branch adds that counter's 24 step fields, 120
            // through 143, with null steps as 0.
            switch (type)
            {
                case "up":
                    int dayUp = (message.reactionStats_upVoteCount_step120 ?? 0) +
                    (message.reactionStats_upVoteCount_step121 ?? 0) +
                    (message.reactionStats_upVoteCount_step122 ?? 0) +
                    (message.reactionStats_upVoteCount_step123 ?? 0) +
                    (message.reactionStats_upVoteCount_step124 ?? 0) +
                    (message.reactionStats_upVoteCount_step125 ?? 0) +
                    (message.reactionStats_upVoteCount_step126 ?? 0) +
                    (message.reactionStats_upVoteCount_step127 ?? 0) +
                    (message.reactionStats_upVoteCount_step128 ?? 0) +
                    (message.reactionStats_upVoteCount_step129 ?? 0) +
                    (message.reactionStats_upVoteCount_step130 ?? 0) +
                    (message.reactionStats_upVoteCount_step131 ?? 0) +
                    (message.reactionStats_upVoteCount_step132 ?? 0) +
                    (message.reactionStats_upVoteCount_step133 ?? 0) +
                    (message.reactionStats_upVoteCount_step134 ?? 0) +
                    (message.reactionStats_upVoteCount_step135 ?? 0) +
                    (message.reactionStats_upVoteCount_step136 ?? 0) +
                    (message.reactionStats_upVoteCount_step137 ?? 0) +
                    (message.reactionStats_upVoteCount_step138 ?? 0) +
                    (message.reactionStats_upVoteCount_step139 ?? 0) +
                    (message.reactionStats_upVoteCount_step140 ?? 0) +
                    (message.reactionStats_upVoteCount_step141 ?? 0) +
                    (message.reactionStats_upVoteCount_step142 ?? 0) +
                    (message.reactionStats_upVoteCount_step143 ?? 0);
                    // Example: if only step120 is 3 and step143 is 2, and every other step is
                    // null, "up" returns 5.
                    return dayUp;
                case "down":
                    int dayDown = (message.reactionStats_downVoteCount_step120 ?? 0) +
                    (message.reactionStats_downVoteCount_step121 ?? 0) +
                    (message.reactionStats_downVoteCount_step122 ?? 0) +
                    (message.reactionStats_downVoteCount_step123 ?? 0) +
                    (message.reactionStats_downVoteCount_step124 ?? 0) +
                    (message.reactionStats_downVoteCount_step125 ?? 0) +
                    (message.reactionStats_downVoteCount_step126 ?? 0) +
                    (message.reactionStats_downVoteCount_step127 ?? 0) +
                    (message.reactionStats_downVoteCount_step128 ?? 0) +
                    (message.reactionStats_downVoteCount_step129 ?? 0) +
                    (message.reactionStats_downVoteCount_step130 ?? 0) +
                    (message.reactionStats_downVoteCount_step131 ?? 0) +
                    (message.reactionStats_downVoteCount_step132 ?? 0) +
                    (message.reactionStats_downVoteCount_step133 ?? 0) +
                    (message.reactionStats_downVoteCount_step134 ?? 0) +
                    (message.reactionStats_downVoteCount_step135 ?? 0) +
                    (message.reactionStats_downVoteCount_step136 ?? 0) +
                    (message.reactionStats_downVoteCount_step137 ?? 0) +
                    (message.reactionStats_downVoteCount_step138 ?? 0) +
                    (message.reactionStats_downVoteCount_step139 ?? 0) +
                    (message.reactionStats_downVoteCount_step140 ?? 0) +
                    (message.reactionStats_downVoteCount_step141 ?? 0) +
                    (message.reactionStats_downVoteCount_step142 ?? 0) +
                    (message.reactionStats_downVoteCount_step143 ?? 0);
                    return dayDown;
                case "abuse":
                    int dayAbuse = (message.reactionStats_abuseVoteCount_step120 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step121 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step122 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step123 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step124 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step125 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step126 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step127 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step128 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step129 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step130 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step131 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step132 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step133 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step134 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step135 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step136 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step137 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step138 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step139 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step140 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step141 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step142 ?? 0) +
                    (message.reactionStats_abuseVoteCount_step143 ?? 0);
                    return dayAbuse;
                case "reply":
                    int dayReply = (message.reactionStats_replyCount_step120 ?? 0) +
                    (message.reactionStats_replyCount_step121 ?? 0) +
                    (message.reactionStats_replyCount_step122 ?? 0) +
                    (message.reactionStats_replyCount_step123 ?? 0) +
                    (message.reactionStats_replyCount_step124 ?? 0) +
                    (message.reactionStats_replyCount_step125 ?? 0) +
                    (message.reactionStats_replyCount_step126 ?? 0) +
                    (message.reactionStats_replyCount_step127 ?? 0) +
                    (message.reactionStats_replyCount_step128 ?? 0) +
                    (message.reactionStats_replyCount_step129 ?? 0) +
                    (message.reactionStats_replyCount_step130 ?? 0) +
                    (message.reactionStats_replyCount_step131 ?? 0) +
                    (message.reactionStats_replyCount_step132 ?? 0) +
                    (message.reactionStats_replyCount_step133 ?? 0) +
                    (message.reactionStats_replyCount_step134 ?? 0) +
                    (message.reactionStats_replyCount_step135 ?? 0) +
                    (message.reactionStats_replyCount_step136 ?? 0) +
                    (message.reactionStats_replyCount_step137 ?? 0) +
                    (message.reactionStats_replyCount_step138 ?? 0) +
                    (message.reactionStats_replyCount_step139 ?? 0) +
                    (message.reactionStats_replyCount_step140 ?? 0) +
                    (message.reactionStats_replyCount_step141 ?? 0) +
                    (message.reactionStats_replyCount_step142 ?? 0) +
                    (message.reactionStats_replyCount_step143 ?? 0);
                    return dayReply;
            }
            // Any other type string, including null, falls through to 0 instead of failing.
            return 0;
        }

        /// <summary>
        /// Reads a list length and returns the total displacement of a list in fully reversed
        /// order, printing each term along the way.
        /// </summary>
        public static int GetMaxError()
        {
            int numItems = 0;
            Console.WriteLine("Set number of items:");
            // Input that is not an integer leaves numItems at 0, so the loop does not run and 0 is
            // printed and returned.
            int.TryParse(Console.ReadLine(), out numItems);
            int error = 0;
            // a counts down from numItems while i counts up, which models a reversed list. The
            // printed and summed term uses a before it is decremented. Example: for n=3 the terms
            // are 2,0,2 and the sum is 4.
            int a = numItems;
            // Runs numItems times, pairing front position i with back position a.
            for (int i = 1; i <= numItems; i++)
            {
                Console.WriteLine("Error of ABS({0} - {1}) = {2}", a, i, Math.Abs(a - i));
                error += Math.Abs(a - i);
                a--;
            }

            Console.WriteLine("Maximum error in order for a list of {0} numbers is: {1}",numItems,error);
            // Prints the same total from a formula: numItems squared, cast to long and divided by
            // 2 with the remainder dropped. For example, n=3 gives 9/2=4 and n=4 gives 16/2=8,
            // matching the loop sums 4 and 3+1+1+3=8.
            Console.WriteLine("Maximum error in order for a list of {0} numbers is: {1}", numItems, (long)Math.Pow(numItems,2)/2);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey();
            return error;
        }
    }
}
