/*
 * Holds one term of a Chromosome: the operation that applies it, the message variable it reads,
 * and its weight in Value.
 */
using YahooNews.Metaheuristics.Models;

namespace YahooNews.SymbolicRegression.Models
{
    public class Gene
    {
        public Gene(Geneset operation, VarType varType, double value) {
            this.Operation = operation;
            this.Value = value;
            this.VarType = varType;
        }
        public Geneset Operation { get; set; }
        public VarType VarType { get; set; }
        public double Value { get; set; }
    }
}
