/*
 * Searches for a weighted linear expression over message statistics that ranks a context's
 * messages in their stored position order. A Chromosome holds the expression and its GetFitness
 * gives the score. Setup picks the context, and SetElite hill-climbs from random starts until it
 * has kept ten good chromosomes. EliteExploration then samples fresh chromosomes within weight
 * bounds learned from those ten, and Run is a separate hill climber with restarts. The instance
 * fields are shared settings and state: mutationDegree carries over between methods, and each
 * saved heuristicresult row records the settings next to the expression.
 */
using System;
using System.Linq;
using YahooNews.Metaheuristics.Models;
using YahooNews.Utilities;
using System.Collections.Generic;
using Newtonsoft.Json;
using YahooNews.SymbolicRegression;
using YahooNews.SymbolicRegression.Models;

namespace YahooNews.Metaheuristics {
    class SymbolicRegression {

        /// <summary>
        /// Iterations in each hill climb. The progress checks divide it by 100 and by 20, so a
        /// value below 100 makes a modulo by zero throw.
        /// </summary>
        public int numPermutations = 1000000;
        /// <summary>
        /// Number of non-improving children in a row that Run accepts before it raises
        /// mutationDegree.
        /// </summary>
        public int mutationsDegree_Rate = 1000000;
        /// <summary>
        /// Only copied into each saved result here.
        /// </summary>
        public int ponderationsMax = 100;
        /// <summary>
        /// Upper limit on how many messages, taken in position order, each search scores.
        /// </summary>
        public int numMessages = 70;
        public string context = "";
        /// <summary>
        /// How many genes each Mutate call re-draws. Run and SetElite both change it, so its value
        /// carries over from one to the other.
        /// </summary>
        public int mutationDegree = 1;
        public int badMutations = 0;
        /// <summary>
        /// Holds up to ten (fitness, chromosome) pairs filled by SetElite. EliteExploration derives
        /// its weight bounds from them, so it needs this list filled first.
        /// </summary>
        public List<(int fitness, Chromosome chromosome)> elite = new List<(int, Chromosome)>();

        public void Setup() {

            yahooEntities entities = new yahooEntities();

            Console.WriteLine("Insert context:");
            // This local shadows the field, which is set only after news for the context is found.
            string context = Console.ReadLine();            

            // One news row with exactly this context is enough to go on; messages are later
            // matched on their contextId.
            var news = entities.news.Any(n => n.context == context);

            if (news) {

                this.context = context;
                // The order matters because EliteExploration reads the elite list that SetElite
                // fills.
                SetElite();
                EliteExploration();
                
            } else {
                Console.WriteLine("\nNo news found for the context {0}", context);
                Console.WriteLine("\nPress any key to continue...");
                Console.ReadKey();
            }

        }
        public void Run() {

            yahooEntities context = new yahooEntities();            

            // Ordering by position gives each message its expected rank, since GetFitness compares
            // scores against each message's index in this list.
            List<message> messages = context.message.Where(m => m.contextId == this.context).OrderBy(m => m.position).Take(this.numMessages).ToList();
            int numMessages = messages.Count();

            Chromosome bestChrom = new Chromosome();
            bestChrom.GenerateParent();
            int fitnessParent = bestChrom.GetFitness(messages);

            Chromosome candidateChrom = bestChrom.Clone();
            // candidateChrom and bestFitness keep the best result across restarts, while bestChrom
            // and fitnessParent follow the current climb.
            int bestFitness = candidateChrom.GetFitness(messages);

            Console.WriteLine(bestChrom.Display());

            for (int i = 0; i < numPermutations; i++)
            {

                Chromosome child = bestChrom.Clone();
                child.Mutate(mutationDegree);
                int fitnessChild = child.GetFitness(messages);

                // This is a restart. Once the degree passes 2, the current climb is kept if it
                // beats the best so far, and saved early if its relative error is under 26.5%. A
                // fresh random parent then starts with both counters reset. The child drawn above
                // is still compared below against this new parent.
                if (mutationDegree > 2)
                {
                    if (fitnessParent > bestFitness)
                    {
                        candidateChrom = bestChrom.Clone();
                        bestFitness = fitnessParent;
                        if (GetRelativeError(bestFitness, numMessages) < 26.5)
                        {
                            SaveResult(candidateChrom, bestFitness);
                        }
                    }

                    bestChrom.GenerateParent();
                    fitnessParent = bestChrom.GetFitness(messages);
                    mutationDegree = 1;
                    badMutations = 0;
                }

                // Only a strict improvement replaces the parent; ties count as bad mutations.
                if (fitnessChild > fitnessParent)
                {
                    badMutations = 0;

                    Console.WriteLine("Child Fitness: " + fitnessChild.ToString() + " Parent Fitness " + fitnessParent.ToString());
                    bestChrom = child.Clone();
                    fitnessParent = fitnessChild;
                    Console.WriteLine(bestChrom.Display() + " Fitness: " + fitnessParent.ToString() + " Relative error: " + GetRelativeError(fitnessParent, numMessages) + "%");

                    mutationDegree = 1;
                }
                else
                {
                    badMutations++;
                    // With the default of 1000000, the degree rises after 1000001 failures in a
                    // row, and each rise resets the count.
                    if (badMutations > mutationsDegree_Rate)
                    {
                        mutationDegree++;
                        Console.WriteLine("");
                        Console.WriteLine("TOO MUCH BAD MUTATIONS.");
                        Console.WriteLine("INCREASING MUTATION DEGREE TO {0}",mutationDegree);
                        Console.WriteLine("");
                        badMutations = 0;
                    }
                }

                // Prints 100 progress steps; with the default of 1000000 that is one every 10000
                // iterations.
                if (i % (numPermutations / 100) == 0)
                {
                    Console.WriteLine("STEP {0} OF {1}.", i / (numPermutations / 100), 100);
                }

            }

            // The parent holds what was found since the last restart.
            if (fitnessParent > bestFitness)
            {
                candidateChrom = bestChrom.Clone();
                bestFitness = fitnessParent;
            }

            Console.WriteLine("Best result: \n{0}\nFitness: {1}", candidateChrom.Display(), bestFitness);
            // The final best is saved whatever its relative error.
            SaveResult(candidateChrom, bestFitness);

            Console.WriteLine("END OF PERMUTATIONS");
            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();

        }

        /// <summary>
        /// Runs independent hill climbs of numPermutations steps, each from a random parent, and
        /// keeps the ten best results. It stops only when even the worst of the ten has a relative
        /// error of at most 20%; there is no other way out of the loop.
        /// </summary>
        public void SetElite() {

            yahooEntities context = new yahooEntities();
            List<message> messages = context.message.Where(m => m.contextId == this.context).OrderBy(m => m.position).Take(this.numMessages).ToList();
            int numMessages = messages.Count();

            bool wellPonderated = false;

            do {
            
                Chromosome bestChrom = new Chromosome();
                bestChrom.GenerateParent();
                int fitnessParent = bestChrom.GetFitness(messages);

                Console.WriteLine(bestChrom.Display());

                for (int i = 0; i < numPermutations; i++) {

                    double percentage = (double)i / numPermutations * 100;

                    Console.BackgroundColor = ConsoleColor.Red;
                    Console.ForegroundColor = ConsoleColor.White;
                    // The progress line starts with a carriage return, so each step overwrites the
                    // last in place.
                    Console.Write("\r{0}% To generate a new parent chromosome.", percentage.ToString("0.00"));
                    Console.ResetColor();

                    // Every numPermutations/20 steps the degree goes up by one and wraps from 6
                    // back to 1. Starting at 1 it becomes 2 at step 0, then 3, 4, 5, 6 and 1, and
                    // any improvement resets it to 1.
                    if (i % (numPermutations / 20) == 0) {

                        if (mutationDegree > 5)
                        {
                            mutationDegree = 1;
                        } else
                        {
                            mutationDegree++;
                        }

                        // Blanks the in-place progress line with a window's width of spaces before
                        // a full line is printed.
                        Console.Write("\r" + new string(' ', Console.WindowWidth) + "\r");
                        Console.BackgroundColor = ConsoleColor.Red;
                        Console.ForegroundColor = ConsoleColor.White;
                        Console.WriteLine("INCREASING MUTATION DEGREE TO {0}", mutationDegree);
                        Console.ResetColor();
                    }

                    Chromosome child = bestChrom.Clone();
                    child.Mutate(mutationDegree);
                    int fitnessChild = child.GetFitness(messages);

                    if (fitnessChild > fitnessParent) {
                        
                        mutationDegree = 1;

                        Console.Write("\r" + new string(' ', Console.WindowWidth) + "\r");
                        Console.WriteLine("Child Fitness: " + fitnessChild.ToString() + " Parent Fitness " + fitnessParent.ToString());
                        bestChrom = child.Clone();
                        fitnessParent = fitnessChild;
                        Console.WriteLine(bestChrom.Display() + " Fitness: " + fitnessParent.ToString());
                        Console.BackgroundColor = ConsoleColor.DarkGreen;
                        Console.ForegroundColor = ConsoleColor.White;
                        Console.WriteLine("Relative error: " + GetRelativeError(fitnessParent, numMessages) + "%");
                        Console.ResetColor();
                        Console.WriteLine();
                    }

                }

                // Fills the list to ten, then replaces only the lowest-fitness entry, and only
                // when the new result is strictly better. When several entries tie for lowest, the
                // first one found is removed.
                if (elite.Count() < 10) elite.Add((fitnessParent, bestChrom));
                else if (elite.Min(e => e.fitness) < fitnessParent) {
                    elite.Remove(elite.Where(e => e.fitness == elite.Min(el => el.fitness)).First());
                    elite.Add((fitnessParent, bestChrom));
                }

                // Fitness is never positive, so the minimum is the worst entry. With 70 messages
                // the divisor is 2450, so the worst must be at least -490.
                if (elite.Count() >= 10) wellPonderated = GetRelativeError(elite.Min(e => e.fitness), numMessages) <= 20;

            } while (!wellPonderated);

            // Each of the ten entries is saved as its own row.
            elite.ForEach(e => SaveResult(e.chromosome, e.fitness));

        }

        /// <summary>
        /// Uses random sampling rather than mutation. Each of a fixed 10000000 iterations draws a
        /// whole new chromosome within the elite-derived bounds and keeps it only if it is strictly
        /// better.
        /// </summary>
        public void EliteExploration() {

            yahooEntities context = new yahooEntities();
            // Unlike the other searches, this leaves out messages with no
            // reactionStats_abuseVoteCount_step143, so fewer than numMessages may be scored and
            // the error divisor shrinks with them.
            List<message> messages = context.message.Where(m => m.contextId == this.context && m.reactionStats_abuseVoteCount_step143 != null).OrderBy(m => m.position).Take(this.numMessages).ToList();
            int numMessages = messages.Count();

            Chromosome bestChrom = new Chromosome();
            // SetPonderations must run before GenerateParent so that the genes are drawn from the
            // narrowed bounds.
            bestChrom.SetPonderations(elite.Select(e => e.chromosome).ToList());
            bestChrom.GenerateParent();
            int fitnessParent = bestChrom.GetFitness(messages);

            for (int i = 0; i < 10000000; i++) {

                Chromosome newParent = new Chromosome();
                newParent.SetPonderations(elite.Select(e => e.chromosome).ToList());
                newParent.GenerateParent();
                int fitness_newParent = newParent.GetFitness(messages);

                if (fitness_newParent > fitnessParent) {

                    Console.WriteLine("Child Fitness: " + fitness_newParent.ToString() + " Parent Fitness " + fitnessParent.ToString());
                    bestChrom = newParent.Clone();
                    fitnessParent = fitness_newParent;
                    Console.WriteLine(bestChrom.Display() + " Fitness: " + fitnessParent.ToString() + " Relative error: " + GetRelativeError(fitnessParent, numMessages) + "%");
                    
                }

            }

            Console.WriteLine("Best result: \n{0}\nFitness: {1}", bestChrom.Display(), fitnessParent);
            SaveResult(bestChrom, fitnessParent);

            Console.WriteLine("END OF PERMUTATIONS");
            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();

        }

        /// <summary>
        /// Divides the size of fitness by floor(n²/2), the largest total displacement a ranking of
        /// n items can have. This gives a percentage where 0 is perfect order and 100 is fully
        /// reversed. For example, n = 70 gives 4900/2 = 2450, so a fitness of -490 is 20%. With
        /// fewer than two items both the fitness and the divisor are 0, giving NaN.
        /// </summary>
        public double GetRelativeError(int fitness, int numItems) {
            return Math.Abs(fitness / (double)((long)Math.Pow(numItems, 2) / 2)) * 100;
        }

        /// <summary>
        /// Opens its own context and commits at once, so each call writes one row.
        /// </summary>
        public void SaveResult(Chromosome chromosome, double fitness) {

            yahooEntities context = new yahooEntities();

            context.heuristicresult.Add(new heuristicresult() { 
                numPermutations = this.numPermutations,
                mutationDegree_Rate = this.mutationsDegree_Rate,
                ponderationsMax = this.ponderationsMax,
                numMessages = this.numMessages,
                context = this.context,
                expression = chromosome.Display(),
                fitness = fitness
            });

            context.SaveChanges();

        }
    }
}
