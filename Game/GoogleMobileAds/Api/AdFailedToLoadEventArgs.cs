/*
 * Event data carrying the error message for a failed ad load.
 */
using System;

namespace GoogleMobileAds.Api {
  public class AdFailedToLoadEventArgs : EventArgs {
    // The error message.
    public String Message { get; set; }
  }
}
