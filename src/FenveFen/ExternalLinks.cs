using System.Collections.Generic;

namespace FenveFen
{
    /// <summary>
    /// Something that shows external links; a static one stays on screen for good.
    /// </summary>
    public interface IExternalLink
    {
        bool IsStatic { get; }
    }

    /// <summary>
    /// Registers itself with ExternalLinksManager while it shows links.
    /// </summary>
    public interface IExternalLinkBuilder
    {
        void CreateLink();
        void DestroyLink();
    }

    public interface IExternalLinkView
    {
        void Show(bool param);
    }

    /// <summary>
    /// Keeps the panels that show external links while they are open.
    /// </summary>
    public class ExternalLinksManager
    {
        private static ExternalLinksManager instance;
        public static ExternalLinksManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new ExternalLinksManager();
                return instance;
            }
        }

        private List<IExternalLink> links = new List<IExternalLink>();

        /// <summary>
        /// A link already kept is not added twice.
        /// </summary>
        public void AddLink(IExternalLink link)
        {
            if (!links.Contains(link))
                links.Add(link);
        }

        public void DeleteLink(IExternalLink link)
        {
            links.Remove(link);
        }
    }
}
