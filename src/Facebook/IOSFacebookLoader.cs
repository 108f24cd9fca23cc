/*
 * Provides the iOS Facebook implementation, getting or adding an IOSFacebook component on demand.
 */
using UnityEngine;

namespace Facebook
{
	public class IOSFacebookLoader : FB.CompiledFacebookLoader
	{
        protected override IFacebook fb
        {
            get { return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNew); }
        }
    }
}
