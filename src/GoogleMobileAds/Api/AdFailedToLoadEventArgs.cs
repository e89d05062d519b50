/*
 * Event arguments carrying a text message for an ad that failed to load.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs()
            : base()
        {
        }

		public String Message
		{
			get ;
			set ;
		}
    }
}
