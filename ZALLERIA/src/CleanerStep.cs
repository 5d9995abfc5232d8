/*
 * Holds one step's data as three strings: a step value, a name and an info text. They are set
 * through the properties or all at once through the constructor.
 */
namespace ZALLERIA
{
    public class CleanerStep
    {
        private string name;
        public string Name { get { return this.name; } set { this.name = value; } }

        private string step;
        public string Step { get { return step; } set { step = value; } }

        private string infoText;
        public string InfoText { get { return infoText; } set { infoText = value; } }

        public CleanerStep() { }

        /// <summary>
        /// The argument order (step, name, infoText) differs from the order of the properties, so
        /// callers must pass the step first.
        /// </summary>
        public CleanerStep(string step,string name,string infoText)
        {
            this.name = name;
            this.step = step;
            this.infoText = infoText;
        }

    }
}
