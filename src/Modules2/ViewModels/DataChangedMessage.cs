/*
 * Immutable message that carries one scope string, set once in the constructor.
 */
namespace Market_Customers.Modules2.ViewModels
{
    public sealed class DataChangedMessage
    {
        public string Scope { get; }
        public DataChangedMessage(string scope) => Scope = scope;
    }
}
