// Stand-in for the platform's server application (Welririx.Core.ServerApplication): creates
// components and applets by moniker (the class's full name), gives the date, and reads the
// applets' texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Welririx.Core.Business;
using Welririx.Core.Security;

namespace Welririx.Core
{
    public static class ServerApplication
    {
        private static readonly StringManager strings = new StringManager();

        public static StringManager Strings
        {
            get { return strings; }
        }

        /// <summary>The system configuration: the culture the screens run in.</summary>
        public static SystemConfiguration SysConfig
        {
            get { return new SystemConfiguration(); }
        }

        public static DateTime GetDateToday()
        {
            return DateTime.Today;
        }

        public static DateTime GetDateNow()
        {
            return DateTime.Now;
        }

        /// <summary>The class behind a moniker, or null when no loaded assembly holds it.</summary>
        public static Type FindType(string moniker)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(moniker, false);
                if (type != null) return type;
            }
            return Type.GetType(moniker + ", Welririx.Billing", false) ?? Type.GetType(moniker + ", Welririx", false);
        }

        public static object NewComponent(string moniker)
        {
            return NewComponent(moniker, null);
        }

        /// <summary>Creates the class named by the moniker; null when there is none.</summary>
        public static object NewComponent(string moniker, IAccessUser user)
        {
            Type type = FindType(moniker);
            if (type == null || type.IsAbstract) return null;
            object component = Activator.CreateInstance(type);
            var business = component as BusinessComponentBase;
            if (business != null) business.User = user ?? AccessUser.Current;
            return component;
        }

        public static T NewComponent<T>() where T : class
        {
            return NewComponent<T>(AccessUser.Current);
        }

        /// <summary>Creates the class behind an interface: IAccount gives Account in its namespace.</summary>
        public static T NewComponent<T>(IAccessUser user) where T : class
        {
            Type type = typeof(T);
            return NewComponent(type.Namespace + "." + type.Name.Substring(1), user) as T;
        }
    }

    /// <summary>Reads an owner's texts from the .resx embedded under the owner's class name.</summary>
    public class StringManager
    {
        private readonly Dictionary<Type, ResourceManager> managers = new Dictionary<Type, ResourceManager>();

        private string Find(object owner, string id)
        {
            if (owner == null || string.IsNullOrEmpty(id)) return null;
            Type type = owner as Type ?? owner.GetType();
            ResourceManager manager;
            lock (managers)
            {
                if (!managers.TryGetValue(type, out manager))
                {
                    manager = new ResourceManager(type.FullName, type.Assembly);
                    managers[type] = manager;
                }
            }
            try
            {
                return manager.GetString(id, CultureInfo.InvariantCulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        /// <summary>The owner's text with its {n} places filled.</summary>
        public Result LoadLocalString(ref string value, object owner, string id, params object[] args)
        {
            string text = Find(owner, id);
            if (text == null)
            {
                return new Result(this, 1, ResultSeverity.Error, "Text '" + id + "' is not in the resources of " + (owner == null ? "nothing" : owner.GetType().FullName) + ".");
            }
            value = args == null || args.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, args);
            return Result.Success;
        }

        public Result LoadLocalString(out string value, object owner, string id)
        {
            value = null;
            return LoadLocalString(ref value, owner, id);
        }

        /// <summary>A text that belongs to no owner: the id itself.</summary>
        public string LoadLocalString(string id)
        {
            return id;
        }

        /// <summary>The text with its {n} places filled; the id itself when the text is missing.</summary>
        public string LoadLocalString(string id, object owner, params object[] args)
        {
            string text = Find(owner, id) ?? id;
            return args == null || args.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, args);
        }
    }

    public class SystemConfiguration
    {
        public CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }
    }
}
