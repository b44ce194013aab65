// Stand-in for Xamarin.Forms.PinchZoomImage (not served): a pinch scales the content between one
// and four times its size.
using System;
using Xamarin.Forms;

namespace Xamarin.Forms.PinchZoomImage
{
    public class PinchZoom : ContentView
    {
        public PinchZoom()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += Pinch_PinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        private void Pinch_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content != null && e.Status == GestureStatus.Running)
            {
                Content.Scale = Math.Max(1, Math.Min(4, Content.Scale * e.Scale));
            }
        }
    }
}
