/*
 * Represents a candidate expression as one Gene per VarType, where each gene has an operation, a
 * variable and a weight. Each variable also has a range that its weights are drawn from.
 * GenerateParent fills every gene at random, Mutate re-draws some, and SetPonderations narrows the
 * ranges using other chromosomes. GetFitness scores how well the expression's values put messages
 * back in their given order. Genes stays null until GenerateParent or Clone sets it, so Mutate,
 * GetFitness, Display and Clone need one of those first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YahooNews.Metaheuristics.Models;
using YahooNews.SymbolicRegression.Manager;
using YahooNews.Utilities;

namespace YahooNews.SymbolicRegression.Models
{
    public class Chromosome
    {
        private List<Gene> Genes { get; set; }
        private readonly List<VarType> VarTypes = ((VarType[])Enum.GetValues(typeof(VarType))).ToList();
        /// <summary>
        /// Each VarType starts with a weight range of 0 to 100.
        /// </summary>
        private List<(VarType varType, double minPonderation, double maxPonderation)> Ponderations = new List<(VarType, double, double)>();

        public Chromosome() {
            ((VarType[])Enum.GetValues(typeof(VarType))).ToList().ForEach(vt => Ponderations.Add((vt, 0, 100)));
        }
        public void GenerateParent()
        {
            // Genes follow the declaration order of VarType, one per value.
            Genes = new List<Gene>();
            foreach(VarType variable in this.VarTypes)
            {
                Genes.Add(GenerateGene(variable));
            }
        }

        public Chromosome Clone()
        {
            Chromosome clone = new Chromosome();

            clone.Genes = new List<Gene>();
            foreach(Gene g in Genes)
            {
                clone.Genes.Add(new Gene(g.Operation, g.VarType, g.Value));
            }

            clone.Ponderations = new List<(VarType varType, double minPonderation, double maxPonderation)>();
            // Bounds are copied as they are, so a clone draws its genes from the original's ranges.
            foreach((VarType varType, double minPonderation, double maxPonderation) pon in this.Ponderations) {
                clone.Ponderations.Add((pon.varType, pon.minPonderation, pon.maxPonderation));
            }

            return clone;
        }
        /// <summary>
        /// Chooses the operation from the variable: abuse and down votes are added, while agree
        /// votes, replies and up votes are subtracted. The two time fields are added as hour
        /// differences, and any other variable is added. The checks run in this order, so the first
        /// match wins.
        /// </summary>
        public Gene GenerateGene(VarType varType)
        {
            SecureRandom random = new SecureRandom();
            Geneset operation = Geneset.AddPonderatedVar;

            string varName = Enum.GetName(typeof(VarType), varType);

            if (varName.Contains("abuseVoteCount") || varName.Contains("downVoteCount"))
            {
                operation = Geneset.AddPonderatedVar;
            }
            else if (varType == VarType.reactionStats_agreeVoteCount || varName.Contains("replyCount") || varName.Contains("upVoteCount"))
            {
                operation = Geneset.SubtractPonderatedVar;
            }
            else if (varType == VarType.lastActivity_activityAt || varType == VarType.meta_createdAt) {
                operation = Geneset.AddTimeDifferenceVar;
            }

            // The weight comes from this variable's current bounds, so after SetPonderations it
            // stays near the elite values.
            double ponderation = random.NextDouble(Ponderations.Where(p => p.varType == varType).First().minPonderation, Ponderations.Where(p => p.varType == varType).First().maxPonderation);

            return new Gene(operation, varType, ponderation);
        }

        public void Mutate()
        {
            SecureRandom random = new SecureRandom();
            int index = random.Next(0, Genes.Count);
            Genes[index] = GenerateGene(Genes[index].VarType);
        }

        public void Mutate(bool tracing = false) {

            if (tracing) { 
                SecureRandom random = new SecureRandom();
                int index = random.Next(0, Genes.Count);
                Genes[index] = GenerateGene(Genes[index].VarType);
            } else
            {
                SecureRandom random = new SecureRandom();
                int index = random.Next(0, 6);
                Genes[index] = GenerateGene(Genes[index].VarType);
            }
            

        }

        /// <summary>
        /// Each round picks its index on its own, so the same gene can be re-drawn twice and degree
        /// 3 may change fewer than three genes. A degree of zero or less changes nothing.
        /// </summary>
        public void Mutate(int mutationDegree) {
            for(int i = 0; i < mutationDegree; i++)
            {
                SecureRandom random = new SecureRandom();
                int index = random.Next(0, Genes.Count);
                Genes[index] = GenerateGene(Genes[index].VarType);
            } 
        }

        /// <summary>
        /// For each variable, pools the gene weights from all the given chromosomes and sets the
        /// bounds to the mean plus or minus the population standard deviation. For example, 10, 20
        /// and 30 give a mean of 20 and a deviation of about 8.16, so the bounds are about 11.84 to
        /// 28.16. An empty list makes Average throw, and the sort does not change the result.
        /// </summary>
        public void SetPonderations(List<Chromosome> chromosomes) {

            foreach (VarType varType in VarTypes)
            {
                List<double> values = chromosomes.SelectMany(c => c.Genes).Where(g => g.VarType == varType).Select(ge => ge.Value).OrderBy(gv => gv).ToList();
                double avg = values.Average();
                double stdeviation = Math.Sqrt(values.Average(v => Math.Pow(v - avg, 2)));

                double minPonderation = avg - stdeviation;
                double maxPonderation = avg + stdeviation;

                int index = Ponderations.IndexOf(Ponderations.First(p => p.varType == varType));
                Ponderations[index] = (varType, minPonderation, maxPonderation);

            }

        }

        /// <summary>
        /// Scores each message with ComputationManager.Compute and sorts by score, lowest first.
        /// For each message it subtracts the distance between its sorted rank and its index in the
        /// input list, so 0 is a perfect match and results are never positive. For example, three
        /// messages sorted in reverse give |0-2| + |1-1| + |2-0| = 4, a fitness of -4. OrderBy is
        /// stable, so tied scores keep their input order.
        /// </summary>
        public int GetFitness(List<YahooNews.message> messages)
        {
            int fitness = 0;
            List<(double expectedCheck, YahooNews.message message)> indexes = new List<(double, message)>();

            foreach (YahooNews.message message in messages) {                
                indexes.Add((ComputationManager.Compute(Genes, message), message));
            }

            indexes = indexes.OrderBy(pm => pm.expectedCheck).ToList();

            foreach ((double expectedCheck, message message) pm in indexes)
            {
                fitness -= Math.Abs(indexes.IndexOf(pm) - messages.IndexOf(pm.message));
            }

            return fitness;
        }

        /// <summary>
        /// Starts with "0" and appends a signed, weighted term per gene, with time genes shown as
        /// hours since timestamp, as in "0 + (v)*2.5 - (w)*1.2".
        /// </summary>
        public string Display()
        {
            string displayText = "";

            foreach(Gene gene in Genes)
            {
                switch (gene.Operation)
                {
                    case Geneset.AddPonderatedVar:
                        displayText += " + (" + gene.VarType.ToString() + ")*" + gene.Value.ToString();
                        break;
                    case Geneset.SubtractPonderatedVar:
                        displayText += " - (" + gene.VarType.ToString() + ")*" + gene.Value.ToString();
                        break;
                    case Geneset.AddTimeDifferenceVar:
                        displayText += " + ((timestamp - " + gene.VarType.ToString() + ")/3600)*" + gene.Value.ToString();
                        break;
                    case Geneset.SubstractTimeDifferenceVar:
                        displayText += " - ((timestamp - " + gene.VarType.ToString() + ")/3600)*" + gene.Value.ToString();
                        break;                        
                    default:
                        break;
                }
            }

            return "0" + displayText;
        }

    }
}
