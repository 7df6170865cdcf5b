/*
 * Abstract base that adds nothing to Assistant, so only subclasses can be created.
 */
namespace KReaBusinessLibraryV6.Assistants
{
    public abstract class AssistantCoefficientPousseeButee : Assistant
    {
        protected AssistantCoefficientPousseeButee()
        {
        }
    }
}
