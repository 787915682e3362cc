/*
 * Keeps the selected tab on top in every tab panel, and otherwise stacks earlier tabs above later
 * ones. It tracks the TabPanel2 of each tabs set the engine creates or destroys and listens to
 * that panel's LayoutUpdated event. Each layout update starts a 100 ms DispatcherTimer, and the
 * tick stops it before reordering, so updates arriving before the tick lead to a single reorder.
 * Close detaches everything and stops the timer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TabsStudioExt;

namespace TabsStudioShaper
{
    class ZOrderManager
    {
        private ITabsStudioEngine engine;
        private List<Panel> panels;
        /// <summary>
        /// Resolved once, from the first child element seen, and then reused for every element in
        /// every panel.
        /// </summary>
        private DependencyPropertyDescriptor isTabSelectedDescriptor;
        private DispatcherTimer timer;

        public ZOrderManager(ITabsStudioEngine engine_)
        {
            timer = new DispatcherTimer();
            timer.Interval = System.TimeSpan.FromMilliseconds(100);
            timer.Tick += TimerTick;
            
            engine = engine_;
            panels = new List<Panel>();
            
            engine.TabsCreated += OnTabsCreated;
            engine.TabsDestroyed += OnTabsDestroyed;
        }

        public void Close()
        {
            engine.TabsCreated -= OnTabsCreated;
            engine.TabsDestroyed -= OnTabsDestroyed;
            foreach (var panel in panels)
            {
                panel.LayoutUpdated -= OnLayoutUpdated;
            }
            panels.Clear();
            timer.Stop();
        }

        private void OnTabsCreated(object sender, TabsEventArgs e)
        {
            e.Tabs.TabPanel2.LayoutUpdated += OnLayoutUpdated;
            panels.Add(e.Tabs.TabPanel2);
        }

        private void OnTabsDestroyed(object sender, TabsEventArgs e)
        {
            e.Tabs.TabPanel2.LayoutUpdated -= OnLayoutUpdated;
            panels.Remove(e.Tabs.TabPanel2);
        }

        private void TimerTick(object sender, System.EventArgs e)
        {
            // Stopping first makes each tick handle one batch; the next layout update starts it
            // again.
            timer.Stop();
            UpdateOrder();
        }

        private void OnLayoutUpdated(object sender, System.EventArgs e)
        {
            timer.Start();
        }

        private void UpdateOrder()
        {
            int currentZ;
            foreach(var panel in panels)
            {
                // Children get descending z-indexes from Count down to 1, and the selected one
                // gets Count + 1. With three tabs and the second selected, the values are 3, 4 and
                // 1.
                currentZ = panel.Children.Count;
                foreach (UIElement element in panel.Children)
                {
                    if (isTabSelectedDescriptor == null)
                    {
                        isTabSelectedDescriptor = DependencyPropertyDescriptor.FromName("IsTabSelected", element.GetType(), element.GetType());
                    }

                    Panel.SetZIndex(element, (bool)isTabSelectedDescriptor.GetValue(element) ? panel.Children.Count + 1 : currentZ);
                    // Decremented for every child, including the selected one, so the tabs after
                    // it keep their positional values.
                    --currentZ;
                }
            }
        }
    }
}
