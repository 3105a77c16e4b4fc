/*
 * Marks a method as a blueprint node and carries the data that describes it: display name, method
 * id, menu path, comment text, execution context and an extension flag. The five constructors
 * differ only in which of these they fill. Every one except the constructor taking a BPContextType
 * sets context to Client.
 */
using System;
using System.Reflection;

namespace ResBluePrint
{
    public class BluePrintAttribute : Attribute
    {
        public string MethodId;
        public string NodeName { get; set; }

        /// <summary>
        /// No constructor here sets this field, so it starts null.
        /// </summary>
        public MethodInfo MethodInfoCache;

        public BPContextType context;
        public bool isResExtend;
        string menuCatalog;//菜单目录
        public string MenuCatalog
        {
            get { return menuCatalog; }
            set { menuCatalog = value; }
        }
        string codeComments;//注释
        public string CodeComments
        {
            get { return codeComments; }
            set { codeComments = value; }
        }
        /// <summary>
        /// A call with only a name and an id binds to the two-argument constructor, because C#
        /// prefers the overload that needs no default values. A bool third argument picks an
        /// isResExtend overload, and a string third argument picks this one.
        /// </summary>
        public BluePrintAttribute(string nodeName, string methodId,string menuCatalog=null, string codeComments = null)
        {
            MethodId = methodId;
            NodeName = nodeName;
            this.menuCatalog = menuCatalog;
            this.codeComments = codeComments;
            context = BPContextType.Client;
        }

        public BluePrintAttribute(string nodeName, string methodId, bool isResExtend = false, string codeComments = null)
        {
            MethodId = methodId;
            NodeName = nodeName;
            this.isResExtend = isResExtend;
            this.codeComments = codeComments;
            context = BPContextType.Client;
        }
        public BluePrintAttribute(string nodeName, string methodId, BPContextType context, string menuCatalog = null, string codeComments = null)
        {
            MethodId = methodId;
            NodeName = nodeName;
            this.menuCatalog = menuCatalog;
            this.codeComments = codeComments;
            this.context = context;
        }

        public BluePrintAttribute(string nodeName, string methodId)
        {
            MethodId = methodId;
            NodeName = nodeName;
            context = BPContextType.Client;
        }
        public BluePrintAttribute(string nodeName, string methodId, bool isResExtend)
        {
            MethodId = methodId;
            NodeName = nodeName;
            context = BPContextType.Client;
            this.isResExtend = isResExtend;
        }
    }
}
