using System;
using System.Reflection;
using System.IO;
namespace WatchDog {
internal class AssemblyInfoAttribute : System.Attribute { public AssemblyInfoAttribute(string str){} }
internal class EmbeddedAssemblyLoader
{
static readonly Assembly resourceAssembly;
static EmbeddedAssemblyLoader(){AppDomain.CurrentDomain.ResourceResolve+=new ResolveEventHandler(OnResourceResolve);AppDomain.CurrentDomain.AssemblyResolve+=new ResolveEventHandler(OnAssemblyResolve);Assembly executing=Assembly.GetExecutingAssembly();string name=GetResourceAssemblyName(executing);resourceAssembly=Assembly.Load(name);}
public EmbeddedAssemblyLoader(){}
internal static void EnsureLoaded() {
}
static Assembly OnAssemblyResolve(object sender,ResolveEventArgs args){Assembly executing=Assembly.GetExecutingAssembly();string name=GetResourceAssemblyName(executing);if(args.Name.StartsWith(name)){Stream stream=executing.GetManifestResourceStream(name);byte[]data=StreamUtils.ReadDecoded(97L,stream);return Assembly.Load(data);}return null;}
static string GetResourceAssemblyName(Assembly assembly){string name=assembly.FullName;int index=name.IndexOf(',');if(index>=0){name=name.Substring(0,index);}return string.Concat((object)name,(object)'&');}
static Assembly OnResourceResolve(object sender,ResolveEventArgs args){if(resourceAssembly!=null){foreach(string resourceName in resourceAssembly.GetManifestResourceNames()){if(resourceName==args.Name){return resourceAssembly;}}return null;}return resourceAssembly;}
}
}
