/*
 * Holds the name and flags shared by keys and values. Override defaults to true and CanRemove to
 * false.
 */
namespace Renlenia.RegistryModifier
{
    public abstract class RegistryNode
    {
        public string Name { get; set; }
        public bool CanRemove { get; set; }
        public bool Override { get; set; } = true;

        protected RegistryNode()
        {
        }
    }
}
