/*
 * Automation peer that adds an element's visual descendants to the children its base peer reports.
 * It walks the visual tree and takes the nearest descendants that have a peer of their own. The
 * class name it reports is the owner's runtime type name.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Media;

namespace Renlenia.Client.Wpf.Infrastructure {
    public class GenericAutomationPeer : UIElementAutomationPeer {
        public GenericAutomationPeer(UIElement owner) : base(owner)
        {
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            // A null base list is returned as is, with no visual children added; peers already in
            // the list are not added twice.
            var children = base.GetChildrenCore();
            if (children != null) {
                foreach (var peer in GetChildPeers(Owner)) {
                    if (!children.Contains(peer)) {
                        children.Add(peer);
                    }
                }
            }
            return children;
        }

        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        /// <summary>
        /// Depth-first walk: a UIElement child that has a peer is added, and its subtree is left to
        /// that peer. A child with no peer is passed through to its own children. Children that are
        /// not UIElements are skipped along with their subtrees.
        /// </summary>
        private static List<AutomationPeer> GetChildPeers(DependencyObject element)
        {
            var list = new List<AutomationPeer>();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++) {
                var child = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (child != null) {
                    var childPeer = CreatePeerForElement(child);
                    if (childPeer != null) {
                        list.Add(childPeer);
                    } else {
                        list.AddRange(GetChildPeers(child));
                    }
                }
            }

            return list;
        }
    }
}
