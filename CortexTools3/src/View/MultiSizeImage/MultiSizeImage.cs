using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Security.Policy;
using System.Windows.Automation.Peers;
using System.Runtime.Remoting.Messaging;

namespace CortexTools3.View.MultiSizeImage
{
    /// <summary>
    /// An Image that draws the decoder frame or alternative frame best fitting its render size, and
    /// zooms itself through a scale and a translate transform on its RenderTransform.
    /// </summary>
    public class MultiSizeImage : Image
    {
        private Point origin;

        private Point start;

        /// <summary>
        /// The maximum "native" image height (e.g. for a base image of 640x480, this value should also be 480).
        ///   For multi image files, it should be the height of the image with the most rich data (for example, for a multi image base image size of 640x480,
        ///   an alternative images with dimensions of 1280x960 could have a maximum height of 960 in this property).
        /// </summary>
        private readonly Int32 StartingHeight = 480;

        /// <summary>
        /// The maximum "native" image width (e.g. for a base image of 640x480, this value should also be 640).
        ///   For multi image files, it should be the width of the image with the most rich data (for example, for a multi image base image size of 640x480,
        ///   an alternative images with dimensions of 1280x960 could have a maximum width of 1280 in this property).
        /// </summary>
        private readonly Int32 StartingWidth = 640;

        /// <summary>
        /// Smaller fallback resolution, 424x320. OnRender compares it with the source size in DIPs
        /// and looks up its alternative frame under 424 * 320.
        /// </summary>
        private readonly Int32 SmallerResolutionHeight = 320;

        private readonly Int32 SmallerResolutionWidth = 424;

        /// <summary>
        /// Set while the content focus is measured against a changed content scale.
        /// </summary>
        private Boolean disableContentFocusSync = true;
        /// <summary>
        /// Enables measuring the zoom focus against the viewport center whenever the content scale changes.
        /// </summary>
        private Boolean enableContentOffsetUpdateFromScale = true;

        private System.Drawing.Size viewport = new System.Drawing.Size(0, 0);

        ScrollViewer scrollOwner = null;

        /// <summary>
        /// Scale the viewport to this value, and then modify the viewport offset so that the viewport is looking at the same spot in conten that it was before BEING scaled
        ///   (e.g. if the viewport is currently looking at content X,Y of 200, 200, set this value to .1, and then set ViewportZoomFocusX,Y to 100,100, the new content point that the viewport will look at once done scaling and moving will be 100,100).
        /// </summary>
        public Double ViewportZoomFocusX { get; set; } = 0;

        /// <summary>
        /// Scale the viewport to this value, and then modify the viewport offset so that the viewport is looking at the same spot in conten that it was before BEING scaled
        ///   (e.g. if the viewport is currently looking at content X,Y of 200, 200, set this value to .1, and then set ViewportZoomFocusX,Y to 100,100, the new content point that the viewport will look at once done scaling and moving will be 100,100).
        /// </summary>
        public Double ViewportZoomFocusY { get; set; } = 0;

        /// <summary>
        /// st and tt stay null until Initialize runs; the update methods skip them while null.
        /// </summary>
        ScaleTransform st = null;

        TranslateTransform tt = null;

        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register("ContentScale", typeof(Double), typeof(MultiSizeImage), new FrameworkPropertyMetadata(1.0, new PropertyChangedCallback(ContentScale_PropertyChanged), new CoerceValueCallback(ContentScale_Coerce)));
        public static readonly DependencyProperty MinContentScaleProperty = DependencyProperty.Register("MinContentScale", typeof(Double), typeof(MultiSizeImage), new FrameworkPropertyMetadata(0.01, new PropertyChangedCallback(MinOrMaxContentScale_PropertyChanged)));
        public static readonly DependencyProperty MaxContentScaleProperty = DependencyProperty.Register("MaxContentScale", typeof(Double), typeof(MultiSizeImage), new FrameworkPropertyMetadata(10.0, new PropertyChangedCallback(MinOrMaxContentScale_PropertyChanged)));

        /// <summary>
        /// Max is applied after Min, so if MinContentScale exceeds MaxContentScale the result is
        /// MaxContentScale. With the defaults 0.01 and 10, 25 becomes 10 and 0.001 becomes 0.01.
        /// </summary>
        private static Object ContentScale_Coerce(DependencyObject d, Object baseValue)
        {
            // Modify the incoming baseValue so we don't allow values larger then the Max allowed value.
            MultiSizeImage owner = (MultiSizeImage)d;
            Double value = (Double)baseValue;
            value = Math.Min(Math.Max(value, owner.MinContentScale), owner.MaxContentScale);
            return (value);
        }

        /// <summary>
        /// The transform and translation are updated before ContentScaleChanged is raised, so
        /// handlers see the new layout; the scroll owner is told last.
        /// </summary>
        private static void ContentScale_PropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MultiSizeImage d = (MultiSizeImage)o;

            if (d.st != null)
            {
                d.st.ScaleX = d.ContentScale;
                d.st.ScaleY = d.ContentScale;
            }

            d.UpdateContentViewportSize();

            if (d.enableContentOffsetUpdateFromScale)
            {
                //Content focus syncing is disabled while the zoom focus is measured against the new content scale.
                try
                {
                    // The finally block clears the flag even if the measurement throws.
                    d.disableContentFocusSync = true;

                    //Find how far the zoom focus is from the center of the viewport.
                    Double distanceFromFocusXToCenter = d.ViewportZoomFocusX - (d.ViewportWidth / 2);
                    Double distanceFromFocusYToCenter = d.ViewportZoomFocusY - (d.ViewportHeight / 2);

                    //Re-calculate this position to unzoomed for offset.
                    Double newContentOffsetX = (distanceFromFocusXToCenter / d.ContentScale);
                    Double newContentOffsetY = (distanceFromFocusYToCenter / d.ContentScale);
                }
                finally
                {
                    d.disableContentFocusSync = false;
                }
            }

            //Now that updating is done, trigger the event
            if (d.ContentScaleChanged != null)
            {
                d.ContentScaleChanged(d, new EventArgs());
            }

            if (d.scrollOwner != null)
            {
                d.scrollOwner.InvalidateScrollInfo();
            }
        }

        /// <summary>
        /// Changing a bound re-clamps the current scale; lowering MaxContentScale to 2 turns a
        /// scale of 5 into 2.
        /// </summary>
        private static void MinOrMaxContentScale_PropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MultiSizeImage d = (MultiSizeImage)o;
            d.ContentScale = Math.Min(Math.Max(d.ContentScale, d.MinContentScale), d.MaxContentScale);
        }


        /// <summary>
        /// Reading ViewportWidth while Width is 0 or NaN (Auto) writes StartingWidth, 640, into
        /// Width as a side effect.
        /// </summary>
        public Double ViewportWidth { get { if (Width == 0 || Double.IsNaN(Width)) Width = StartingWidth; return (Width); } set { if(value <= MaxWidth) Width = value; } }
        public Double ViewportHeight { get { if (Height == 0 || Double.IsNaN(Height)) Height = StartingHeight; return (Height); } set { if(value <= MaxHeight) Height = value; } }

        public Double MinContentScale { get { return ((Double)GetValue(MinContentScaleProperty)); } set { SetValue(MinContentScaleProperty, value); } }
        public Double MaxContentScale { get { return ((Double)GetValue(MaxContentScaleProperty)); } set { SetValue(MaxContentScaleProperty, value); } }


        /// <summary>
        /// Before layout ActualWidth is 0, so this falls back to Width, which may still be NaN.
        /// </summary>
        public Double ContentViewportWidth { get { if (ActualWidth == 0 || ActualWidth == Double.NaN) return Width; else return ActualWidth; } set { Width = value; } }
        public Double ContentViewportHeight { get { if (ActualHeight == 0 || ActualHeight == Double.NaN) return Height; else return ActualHeight; } set { Height = value; } }

        public Double ContentScale { get { return ((Double)GetValue(ContentScaleProperty)); } set { SetValue(ContentScaleProperty, value); } }

        /// <summary>
        /// Occurs when <see cref="ContentScale"/> changes.  Used to default apps that wish to avoid conflicts between scale and focus updates.
        /// </summary>
        public event EventHandler ContentScaleChanged;

        /// <summary>
        /// The setters write Width and Height, so a scale below 1 enlarges the element: Width 640
        /// at scale 0.5 becomes 1280.
        /// </summary>
        private void UpdateContentViewportSize()
        {
            ContentViewportWidth = Width / ContentScale;
            ContentViewportHeight = Height / ContentScale;
            UpdateTranslationX();
            UpdateTranslationY();
        }

        /// <summary>
        /// Centers the content horizontally while the scaled content is narrower than the viewport.
        /// </summary>
        private void UpdateTranslationX()
        {
            if (tt != null)
            {
                Double scaledContentWidth = StartingWidth * ContentScale;
                if (scaledContentWidth < ViewportWidth)
                {
                    // Half the excess of the content viewport over the native width: 1280 against
                    // 640 gives 320.
                    tt.X = (ContentViewportWidth - StartingWidth) / 2;
                }
                else
                {
                    tt.X = 0.0;
                }
            }
        }

        /// <summary>
        /// Centers the content vertically while the scaled content is lower than the viewport.
        /// </summary>
        private void UpdateTranslationY()
        {
            if (tt != null)
            {
                Double scaledContentHeight = StartingHeight * ContentScale;
                if (scaledContentHeight < ViewportHeight)
                {
                    // Same centering on the height: 960 against 480 gives 240.
                    tt.Y = (ContentViewportHeight - StartingHeight) / 2;
                }
                else
                {
                    tt.Y = 0.0;
                }
            }
        }

        /// <summary>
        /// Overriding the Source metadata routes every Source change, from code or binding, through
        /// HandleSourceChanged so the frame list is rebuilt.
        /// </summary>
        static MultiSizeImage()
        {
            // Observe the Source property.
            Image.SourceProperty.OverrideMetadata(typeof(MultiSizeImage), new FrameworkPropertyMetadata(HandleSourceChanged));
        }

        public MultiSizeImage()
        {
            Initialize(this);
        }

        /// <summary>
        /// The list of "frames" (BitmapSource) available in the image BitmapFrame.
        /// </summary>
        private List<BitmapSource> _availableFrames = new List<BitmapSource>();
        /// <summary>
        /// A dictionary for additional frames comprised of BitmapSource objects rendered from System.Drawing.Image objects. These are stored in 
        /// a dictionary organized by frame size (width * height). 
        /// </summary>
        private Dictionary<Int32, BitmapSource> _alternativeSources = new Dictionary<Int32, BitmapSource>();

        /// <summary>
        /// Clears all additional frames from the Dictionary used to store alternative image frames.
        /// Only "real" frames (frames that exist in the TIFF image or are directly added through AddFrameforRendering)
        /// will be rendered after the alternative image frames dictionary is cleared.
        /// </summary>
        public void ClearAlternativeFrames()
        {
            _alternativeSources.Clear();
        }

        /// <summary>
        /// Adds a full-sized (for the lack of a better name) frame to the alternative source Dictionary, keyed by its Width * Height.
        /// A frame already stored for the same Width * Height is replaced.
        /// </summary>
        /// <param name="source">A WriteableBitmap created from a System.Drawing.Image.</param>
        public void AddFrameForRendering(BitmapSource source, System.Drawing.RotateFlipType rotationType)
        {
            // The key uses the truncated DIP size, so 1280x960 maps to 1228800. Frames of equal
            // area, such as 640x480 and 480x640, share one entry.
            Int32 key = (Int32)source.Width * (Int32)source.Height;
            _alternativeSources[key] = source;
        }

        /// <summary>
        /// Handles when the source of the image changes. Stores a reference to the frames (or to the pixel source,
        /// if there is only 1) in <see cref="_availableFrames"/> for later use in rendering the 
        /// "largest available" frame for a target size.
        /// </summary>
        /// <param name="sender">The MultiSizeImage that was updated.</param>
        /// <param name="e">The arguments associated with the Source property changing.</param>
        private static void HandleSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {            
            var msImage = (MultiSizeImage)sender;
            msImage.UpdateAvailableFrames();
        }

        /// <summary>
        /// Bit depth ranks frames of equal pixel area; the deeper one is kept.
        /// </summary>
        private Int32 GetFramePixelDepth(BitmapFrame frame)
        {
            //JPEG XR Thumbnails may have low quality and lack metadata.
            if (frame.Decoder.CodecInfo.ContainerFormat == new Guid("{57a37caa-367a-4540-916b-f183c5093a4b}") && frame.Thumbnail != null)
            {                
                return frame.Thumbnail.Format.BitsPerPixel;
            }
            return frame.Format.BitsPerPixel;
        }

        /// <summary>
        /// Fallback for a Source that is a BitmapSource; returns null for any other Source. A
        /// source that is not exactly 1280x960 is swapped for the alternative frame of its area, or
        /// else for the one stored under 1228800. The result is appended to _availableFrames.
        /// </summary>
        private BitmapSource UpdateAvailableBitmapFrames()
        {
            var image = Source as BitmapSource;

            if(image == null)
                return null;

            // Width and Height are device-independent units, equal to the pixel size only at 96
            // DPI.
            if (image.Height != 960 || image.Width != 1280)
            {
                var key = (Int32)image.Height * (Int32)image.Width;

                // Use the "alternative" data source instead if the current image does not meet our recording requirements
                if (_alternativeSources.ContainsKey(key))
                {
                    image = _alternativeSources[key];
                }
                else if (_alternativeSources.ContainsKey(1228800)) 
                {
                    // 1228800 is 1280 * 960, the area of the size tested above.
                    image = _alternativeSources[1228800];
                }
                var image_copy = new CachedBitmap(image, BitmapCreateOptions.IgnoreColorProfile, BitmapCacheOption.Default);
                var converted = new FormatConvertedBitmap();
                converted.BeginInit();
                converted.Source = image_copy;
                var format = converted.DestinationFormat;
                converted.EndInit();

                cachedImage = new FormatConvertedBitmap();
            } 
            
             // _availableFrames is cleared only in UpdateAvailableFrames, when Source changes.
             _availableFrames.Add(image);
            return image;

        }

        /// <summary>
        /// Rebuilds the frame list from the decoder: one frame per distinct pixel area, in
        /// ascending area, keeping the deepest format of each area. For frames 640x480 at 8 bpp,
        /// 640x480 at 32 bpp and 1280x960, the list becomes the 32 bpp 640x480 frame, then the
        /// 1280x960 frame. A Source that is not a BitmapFrame leaves the list empty.
        /// </summary>
        private void UpdateAvailableFrames()
        {
            _availableFrames.Clear();
            var frame = Source as BitmapFrame;

            if(frame == null)
                return;

            var decoder = frame.Decoder;

            if (decoder != null && decoder.Frames != null)
            {
                // Sorting before grouping matters: GroupBy keeps the order in which keys first
                // appear, so the groups come out ascending by area.
                var frames
                    = from frm in decoder.Frames
                      orderby frm.PixelHeight * frm.PixelWidth
                      group frm by frm.PixelHeight * frm.PixelWidth
                          into g
                          select new { PixelSize = g.Key, Frames = from h in g orderby GetFramePixelDepth(h) descending select h };

                // The inner ordering is descending by bit depth, so First takes the deepest frame
                // of each area.
                _availableFrames.AddRange(from frameGroup in frames select frameGroup.Frames.First());
                foreach (var _frame in this._availableFrames)
                {
                    PixelFormat format = _frame.Format;
                    string format_string = format.ToString();
                    if (_frame.Metadata != null)
                    {
                        var metadata = _frame.Metadata;
                    }  
                }
            }
        }

        /// <summary>
        /// When the layout changes, we can reframe the rendering pixel data.
        /// </summary>
        /// <param name="dc">The context this is rendered into.</param>
        protected override void OnRender(DrawingContext dc)
        {
            if (Source == null)
            {
                base.OnRender(dc);
                return;
            }

            var source = Source as ImageSource; 
         
            // Render area in device-independent units, compared below against frame pixel area;
            // the two agree only at 96 DPI.
            var currentArea = RenderSize.Width*RenderSize.Height;

            if (currentArea == Double.NaN)
            {
                currentArea = 1280 * 960;
            }
            // Before the first layout RenderSize is zero, so 1280 * 960 = 1228800 is used, which
            // selects the largest frame up to that area.
            if (currentArea == 0)
            {

                currentArea = 1280 * 960;
            }
            var converted = false;
            var found_low_res = false;
            // This branch applies only when the source is under 424x320 in both dimensions.
            if (source.Height < SmallerResolutionHeight && source.Width < SmallerResolutionWidth)
            {              
                // Together with the check above, this holds only when each side is less than one
                // unit short of the smaller resolution, e.g. 423.5x319.5. Such a source also skips
                // the fallback below.
                if (source.Height+1 > SmallerResolutionHeight && source.Width+1 > SmallerResolutionWidth)
                {                   
                    found_low_res = true;
                }              
                else if(_alternativeSources.ContainsKey(SmallerResolutionHeight*SmallerResolutionWidth))
                { 
                    // The alternative frame for the smaller resolution is stored under 424 * 320 =
                    // 135680.
                    source = _alternativeSources[SmallerResolutionHeight * SmallerResolutionWidth];
                }
                else if (cachedImage != null)
                {
                    source = cachedImage;
                }
            }
               
            // Frames are visited in ascending area, skipping those that share neither height nor
            // width with the source, and the loop stops at the first one whose pixel area reaches
            // the render area. The smallest covering frame wins, or the largest
            // when none covers it. A render size of 800x600 (480000) against frames of 307200 and
            // 1228800 picks the 1280x960 frame.
            foreach (BitmapSource avail in _availableFrames)
            {                
                if (source.Height != avail.Height && source.Width != avail.Width)
                {
                    continue;
                }             
                source = avail;
                converted = true;


                if (avail.PixelWidth*avail.PixelHeight >= currentArea)
                {
                    break;
                }
            }

            // Falls back to UpdateAvailableBitmapFrames when no decoder frame was taken and no
            // near-match small source was found.
            if ((_availableFrames.Count.Equals(0) && !found_low_res) || (!converted && !found_low_res))
            {
                BitmapSource bitmapFrame = UpdateAvailableBitmapFrames();
                if(bitmapFrame != null)
                    source = bitmapFrame;
            }

            if (source is BitmapSource)
            {
                var bmp_src = (BitmapSource)source;
               
                Console.WriteLine("Rendering frame of size {0}x{1}", source.Width, source.Height);
                var act_height = this.ActualHeight;
                var act_width = this.ActualWidth;

            }

            // The chosen frame is always stretched to ActualWidth x ActualHeight at the origin,
            // whatever its own size; the zoom comes from the render transforms.
            dc.DrawImage(source, new Rect(0, 0, ActualWidth, ActualHeight));
            cachedImage = null;
        }

        /// <summary>
        /// Adds a blank 640x480 frame as the first available frame, sizes the element to 640x480
        /// and zooms to that full area.
        /// </summary>
        private void CreateInitialFrame()
        {
            Uri uriSource;
            if (Uri.TryCreate("pack://application:,,,/Blank.png", UriKind.Absolute, out uriSource))
            {
                BitmapImage initialFrameImage = new BitmapImage();
                initialFrameImage.BeginInit();
                initialFrameImage.SourceRect = new Int32Rect(0, 0, StartingWidth, StartingHeight);
                initialFrameImage.UriSource = uriSource;
                initialFrameImage.EndInit();                

                _availableFrames.Add(initialFrameImage);

                Width = StartingWidth;
                Height = StartingHeight;
                MinWidth = StartingWidth;
                MinHeight = StartingHeight;

                ZoomTo(new Int32Rect(0, 0, (Int32)Width, (Int32)Height));

            }
        }

        /// <summary>
        /// Zooms into and out of a new area of the image. (It's the reason the class was created.)
        /// </summary>
        /// <param name="contentRect">The content rectangle to zoom to.</param>
        public void ZoomTo(Int32Rect contentRect)
        {
            //Don't try to go further if the user is trying to set the 
            //  rect to empty.
            if (ContentViewportHeight == 0)
                ContentViewportHeight = StartingHeight;

            if (ContentViewportWidth == 0)
                ContentViewportWidth = StartingWidth;

            // A zero width or height returns before the division, leaving the scale unchanged.
            if (contentRect.Width == 0 || contentRect.Height == 0)
                return;

            //By dividing the size of the image window by the size of the 
            //  content rect, we get the zoom factor
            Double contentRectProportionalToImageOffsetHorizontal = ContentViewportWidth/contentRect.Width;
            // For a 640x480 content viewport and a 320x320 rect the ratios are 2 and 1.5; the
            // smaller one times a scale of 1 gives 1.5.
            Double contentRectProportionalToImageOffsetVertical = ContentViewportHeight/contentRect.Height;

            //Only one of these actually dictates the amount of zoom (ironically, the 
            //  smaller one). Layout is what keeps the other dimension from 
            //  distorting by changing the actual size of the image to have
            //  the same aspect ratio as the window.
            Double newContentScale = ContentScale*Math.Min(contentRectProportionalToImageOffsetHorizontal, contentRectProportionalToImageOffsetVertical);

            //We want to focus on the center of the contentRect
            ZoomPointToViewportCenter(newContentScale, new Point(contentRect.X + (contentRect.Width / 2), contentRect.Y + (contentRect.Height / 2)));
        }

        /// <summary>
        /// Sets the content scale to the supplied scale (kept within the scale bounds) and measures the distance of the supplied point from the viewport center.
        /// </summary>
        private void ZoomPointToViewportCenter(Double newContentScale, Point contentZoomFocus)
        {
            //Ensure that we are not zooming in or out more than scale bounds allow
            newContentScale = Math.Min(Math.Max(newContentScale, MinContentScale), MaxContentScale);

            //First, change our zoom level
            ContentScale = newContentScale;

            //Next, find how far the focus point is from the center of the viewport.
            Double distanceFromFocusXToCenter = contentZoomFocus.X - (ContentViewportWidth / 2);
            Double distanceFromFocusYToCenter = contentZoomFocus.Y - (ContentViewportHeight / 2);            
        }

        /// <summary>
        /// Expects RenderTransform to be a TransformGroup holding a TranslateTransform; otherwise
        /// the cast throws InvalidCastException or First throws InvalidOperationException.
        /// </summary>
        private TranslateTransform GetTranslateTransform(UIElement element)
        {
            return (TranslateTransform)((TransformGroup)element.RenderTransform).Children.First(tr => tr is TranslateTransform);
        }

        private ScaleTransform GetScaleTransform(UIElement element)
        {
            return (ScaleTransform)((TransformGroup)element.RenderTransform).Children.First(tr => tr is ScaleTransform);
        }

        TransformGroup group;
        FormatConvertedBitmap cachedImage = null;
        /// <summary>
        /// Builds a group with the scale first and the translation second, so translation offsets
        /// are not multiplied by the scale.
        /// </summary>
        public void Initialize(UIElement element)
        {
            if (element != null)
            {

                group = new TransformGroup();

                // A new element has Height NaN (Auto) and ActualHeight 0, so this writes 480 into
                // Height.
                if (ContentViewportHeight == 0 || double.IsNaN(ContentViewportHeight))
                    ContentViewportHeight = StartingHeight;

                if (ContentViewportWidth == 0 || double.IsNaN(ContentViewportWidth))
                    ContentViewportWidth = StartingWidth;

                // At 640x480 both ratios are 1, so the scale transform starts at 1 in each
                // direction.
                Double proportionalOffsetHorizontal = ContentViewportWidth / StartingWidth;
                Double proportionalOffsetVertical = ContentViewportHeight / StartingHeight;
                Double newContentScale = ContentScale * Math.Min(proportionalOffsetHorizontal, proportionalOffsetVertical);

                // Each axis gets its own ratio here, so the aspect ratio can change, unlike
                // ZoomTo, which takes the smaller one.
                st = new ScaleTransform(proportionalOffsetHorizontal, proportionalOffsetVertical);                
                group.Children.Add(st);

                tt = new TranslateTransform();
                group.Children.Add(tt);

                element.RenderTransform = group;
                // Scaling about the top-left corner keeps content point (0,0) fixed.
                element.RenderTransformOrigin = new Point(0.0, 0.0);

                // Runs after the transforms are attached; the blank frame it adds is discarded on
                // the first Source change.
                CreateInitialFrame();
            }
        }

        /// <summary>
        /// Restores scale 1 and translation 0. Throws if RenderTransform is no longer a
        /// TransformGroup holding both transforms.
        /// </summary>
        public void Reset()
        {
            // We need to get transform first, when this instance is newly created.
            st = GetScaleTransform(this);
            st.ScaleX = 1.0;
            st.ScaleY = 1.0;
            TranslateTransform tt = GetTranslateTransform(this);
            tt.X = 0.0;
            tt.Y = 0.0;     
        }
    }
}
