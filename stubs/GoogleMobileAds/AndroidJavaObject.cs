// Stand-in for the Unity engine's Java bridge (UnityEngine.AndroidJavaObject), as the ad plug-in's
// Android code uses it: Call and Call<T> call the method of that name, by reflection, on the .NET
// object that stands in for the Java one.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly object instance;
		public AndroidJavaObject(object instance) { this.instance = instance; }

		public void Call(string methodName, params object[] args) => Invoke(methodName, args);
		public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);

		object Invoke(string methodName, object[] args)
		{
			MethodInfo m = instance.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			return m.Invoke(instance, args);
		}
	}
}
