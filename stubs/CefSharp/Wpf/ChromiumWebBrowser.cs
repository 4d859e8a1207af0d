// Stands in for CefSharp.Wpf.ChromiumWebBrowser: a WPF control that renders nothing; setting Address
// asks the request handler, keeps the history and raises the load handler's events and the frame-load events.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IWebBrowser
    {
        private readonly List<string> history = new List<string>();
        private int current = -1;
        private readonly IFrame mainFrame = new Frame();

        public ChromiumWebBrowser()
        {
            BackCommand = new Command(() => Go(current - 1), () => current > 0);
            ForwardCommand = new Command(() => Go(current + 1), () => current < history.Count - 1);
            ReloadCommand = new Command(Reload, () => current >= 0);
        }

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public ILoadHandler LoadHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public ICommand BackCommand { get; }
        public ICommand ForwardCommand { get; }
        public ICommand ReloadCommand { get; }

        public string Address
        {
            get { return current >= 0 ? history[current] : null; }
            set
            {
                if (RequestHandler != null && RequestHandler.OnBeforeBrowse(this, null, mainFrame, new Request(value), false, false))
                    return;
                history.RemoveRange(current + 1, history.Count - current - 1);
                history.Add(value);
                Go(history.Count - 1);
            }
        }

        public void Reload()
        {
            Go(current);
        }

        public IFrame GetFocusedFrame()
        {
            return null;
        }

        public IFrame GetMainFrame()
        {
            return mainFrame;
        }

        private void Go(int index)
        {
            current = index;
            var url = history[index];
            LoadHandler?.OnLoadingStateChange(this, new LoadingStateChangedEventArgs(true));
            var start = new FrameLoadStartEventArgs(url);
            LoadHandler?.OnFrameLoadStart(this, start);
            FrameLoadStart?.Invoke(this, start);
            var end = new FrameLoadEndEventArgs(url);
            LoadHandler?.OnFrameLoadEnd(this, end);
            FrameLoadEnd?.Invoke(this, end);
            LoadHandler?.OnLoadingStateChange(this, new LoadingStateChangedEventArgs(false));
        }

        private class Frame : IFrame
        {
            public void ExecuteJavaScriptAsync(string code)
            {
                // No page runs here, so no script runs.
            }
        }

        private class Request : IRequest
        {
            public Request(string url) { Url = url; }
            public string Url { get; }
        }

        private class Command : ICommand
        {
            private readonly Action execute;
            private readonly Func<bool> canExecute;

            public Command(Action execute, Func<bool> canExecute)
            {
                this.execute = execute;
                this.canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter) => canExecute();

            public void Execute(object parameter) => execute();
        }
    }
}
