using OpenExpressApp.MetaAttribute;

namespace OpenExpressApp.Command
{
    /// <summary>
    /// A command; its Id and Label come from its [Command].
    /// </summary>
    public abstract class CommandBase
    {
        protected CommandBase()
        {
            var attribute = GetType().GetSingleAttribute<CommandAttribute>();
            if (attribute != null)
            {
                Id = attribute.Id;
                Label = attribute.Label;
            }
        }

        public string Id { get; protected set; }

        public string Label { get; protected set; }
    }
}
