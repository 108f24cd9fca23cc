// Stand-in for the Facebook SDK, a sign-in service: the loader installs the platform's
// implementation, which here signs in no one.
using UnityEngine;

namespace Facebook
{
	public interface IFacebook
	{
	}

	public enum IfNotExist
	{
		AddNew,
		ReturnNull
	}

	/// <summary>
	/// Components of the SDK live on its one object, kept across scene loads.
	/// </summary>
	public static class FBComponentFactory
	{
		private const string ObjectName = "FacebookSDK";

		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			GameObject sdk = GameObject.Find(ObjectName);
			if (sdk == null)
			{
				sdk = new GameObject(ObjectName);
				Object.DontDestroyOnLoad(sdk);
			}
			T component = sdk.GetComponent<T>();
			if (component == null && ifNotExist == IfNotExist.AddNew)
			{
				component = sdk.AddComponent<T>();
			}
			return component;
		}
	}

	/// <summary>
	/// The iOS implementation; signing in is not part of the stand-in.
	/// </summary>
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}
}

public static class FB
{
	/// <summary>
	/// The implementation a loader installed; null before.
	/// </summary>
	public static Facebook.IFacebook FacebookImpl { get; private set; }

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract Facebook.IFacebook fb { get; }

		private void Start()
		{
			FacebookImpl = fb;
		}
	}
}
