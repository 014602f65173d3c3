/*
 * Draws a Scene into a cached WriteableBitmap that is redrawn only when the buffer has been marked
 * invalid. A change of the Scene property or a Changed event from the current scene marks the
 * buffer invalid and requests a new render pass. Resizes are debounced: each SizeChanged restarts
 * a timer, and only its tick invalidates the buffer. The timer exists only between Loaded and
 * Unloaded, and the bitmap is dropped on unload.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Seldevik.Rendering;

namespace Seldevik.Windows.Controls;

public class ScenePresenter : FrameworkElement {
    /// <summary>
    /// Default delay is 0.2 seconds, so a resize redraws only once no further size change has
    /// arrived for that long.
    /// </summary>
    public static readonly DependencyProperty ResizeDelayProperty =
        DependencyProperty.Register("ResizeDelay", typeof(TimeSpan), typeof(ScenePresenter),
            new FrameworkPropertyMetadata(TimeSpan.FromSeconds(0.2), OnResizeDelayChanged));
    public static readonly DependencyProperty SceneProperty =
        DependencyProperty.Register("Scene", typeof(Scene), typeof(ScenePresenter), new FrameworkPropertyMetadata(null, OnSceneChanged));

    /// <summary>
    /// Null before Loaded and after Unloaded; the methods that use it check for null first.
    /// </summary>
    private DispatcherTimer debounceTimer;

    public ScenePresenter() {
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        SizeChanged += OnSizeChanged;
    }
    private WriteableBitmap renderCache;
    /// <summary>
    /// Set by InvalidateBuffer and cleared by UpdateBuffer, so OnRender re-renders only after a
    /// scene change, a resize tick or a load.
    /// </summary>
    private bool renderCacheInvalid;

    private static void OnResizeDelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        // Before load there is no timer to update; StartTimer reads ResizeDelay itself, so the
        // value still applies once loaded.
        if (d is not ScenePresenter viewport || viewport.debounceTimer == null || e.NewValue == DependencyProperty.UnsetValue) return;
        viewport.OnResizeDelayChanged((TimeSpan)e.NewValue);
    }

    private void OnResizeDelayChanged(TimeSpan newInterval) {
        debounceTimer.Interval = newInterval;
    }

    public TimeSpan ResizeDelay {
        get => (TimeSpan)GetValue(ResizeDelayProperty);
        set => SetValue(ResizeDelayProperty, value);
    }

    private void StartTimer() {
        debounceTimer = new DispatcherTimer(DispatcherPriority.Render);
        debounceTimer.Interval = ResizeDelay;
        debounceTimer.Tick += DebounceTimerTick;
    }

    private void StopTimer() {
        if (debounceTimer == null) return;
        debounceTimer.Stop();
        debounceTimer = null;
    }

    /// <summary>
    /// Stopping before starting resets the countdown, so a steady drag that resizes faster than
    /// ResizeDelay keeps postponing the redraw.
    /// </summary>
    protected void RestartTimer() {
        if (debounceTimer == null) return;
        debounceTimer.Stop();
        debounceTimer.Start();
    }

    private static void OnSceneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        (d as ScenePresenter).OnSceneChanged(e.OldValue as Scene, e.NewValue as Scene);
    }

    /// <summary>
    /// Moves the Changed subscription from the old scene to the new one, so only the current scene
    /// can invalidate the buffer.
    /// </summary>
    private void OnSceneChanged(Scene oldScene, Scene newScene) {
        if (oldScene != null)
            oldScene.Changed -= OnSceneChanged;
        if (newScene != null)
            newScene.Changed += OnSceneChanged;
        InvalidateBuffer();
    }

    private void OnSceneChanged(object sender, EventArgs e) {
        InvalidateBuffer();
    }

    public Scene Scene {
        get => (Scene)GetValue(SceneProperty);
        set => SetValue(SceneProperty, value);
    }

    protected void InvalidateBuffer() {
        renderCacheInvalid = true;
        InvalidateVisual();
    }

    /// <summary>
    /// Sizes are rounded up to whole pixels: a render size of 100.4 by 50 gives a 101 by 50 bitmap.
    /// </summary>
    protected void UpdateBuffer() {
        var renderSize = RenderSize;
        var renderWidth = (int)Math.Ceiling(renderSize.Width);
        var renderHeight = (int)Math.Ceiling(renderSize.Height);

        if (Scene == null || renderWidth <= 0 || renderHeight <= 0) {
            renderCache = null;
        } else {
            // A bitmap of unchanged pixel size is reused and drawn over instead of being allocated
            // again.
            if (renderCache == null || renderCache.PixelWidth != renderWidth || renderCache.PixelHeight != renderHeight) {
                renderCache = new WriteableBitmap(renderWidth, renderHeight, 96.0, 96.0, PixelFormats.Pbgra32, null);
            }
        }

        if (renderCache != null && Scene != null) Scene.Render(renderCache, RenderSize);
        renderCacheInvalid = false;
    }

    protected override void OnRender(DrawingContext dc) {
        base.OnRender(dc);
        if (DesignerProperties.GetIsInDesignMode(this)) {
            return;
        }

        // Rendering happens here, during the layout pass, rather than when the invalidation is
        // requested.
        if (renderCacheInvalid) UpdateBuffer();

        if (renderCache != null) {
            // At 96 DPI the bitmap's device-independent size equals its pixel size, so it is drawn
            // at one-to-one scale.
            Rect destRect = new Rect(0, 0, renderCache.Width, renderCache.Height);
            dc.DrawImage(renderCache, destRect);
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e) {
        StartTimer();
        if (Scene != null) InvalidateBuffer();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e) {
        StopTimer();
        // Frees the bitmap while unloaded; after the next load a new one is allocated on the first
        // render.
        renderCache = null;
    }

    private void OnSizeChanged(object sender, SizeChangedEventArgs e) {
        if (Scene != null) RestartTimer();
    }

    /// <summary>
    /// Stopping keeps the timer one-shot until the next size change restarts it.
    /// </summary>
    private void DebounceTimerTick(object sender, EventArgs e) {
        debounceTimer.Stop();
        InvalidateBuffer();
    }
}
