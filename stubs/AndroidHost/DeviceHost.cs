// Stand-in for the Android device and Xamarin.Forms' Android platform, which this machine lacks:
// it runs the real CydeLor.App, shows the page on top as text and takes taps and typing as lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CydeLor;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    public class DeviceHost
    {
        private static readonly object Subscriber = new object();
        private readonly TextWriter _output;
        private readonly MainLoop _loop;
        private readonly List<object> _dialogs = new List<object>();
        private List<Page> _shown = new List<Page>();

        public DeviceHost(TextWriter output)
        {
            _output = output;
            _loop = new MainLoop(e => _output.WriteLine("unhandled " + e.GetType().Name + ": " + e.Message));
        }

        public App App { get; private set; }

        /// <summary>
        /// The last screen printed: the page on top as text, then any open dialog.
        /// </summary>
        public string Screen { get; private set; } = "";

        /// <summary>
        /// The page on top, as the user sees it (inside a FlyoutPage, its detail's page on top).
        /// </summary>
        public Page TopPage
        {
            get { return _shown.LastOrDefault(); }
        }

        public void Start()
        {
            Device.PlatformServices = new AndroidPlatform(_loop);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Subscribe<AlertArguments>("Xamarin.SendAlert");
            Subscribe<PromptArguments>("Xamarin.SendPrompt");
            Subscribe<ActionSheetArguments>("Xamarin.ShowActionSheet");
            Invoke(() =>
            {
                App = new App();
                App.SendStart();
            });
        }

        /// <summary>
        /// Takes one line as the user types it: the answer to an open dialog, or a command.
        /// </summary>
        public void Command(string line)
        {
            Invoke(() => Execute(line.Trim()));
        }

        public void Run(TextReader input)
        {
            Start();
            while (true)
            {
                var read = Task.Run(input.ReadLine);
                while (!read.IsCompleted)
                {
                    _loop.RunUntil(() => read.IsCompleted, ShowPages);
                }
                if (read.Result == null || read.Result.Trim() == "quit")
                {
                    return;
                }
                Command(read.Result);
            }
        }

        /// <summary>
        /// Runs the action on the main thread, as the platform runs its own work, waits until the
        /// app is idle (or waits on a dialog) and prints the screen.
        /// </summary>
        public void Invoke(Action action)
        {
            _loop.Post(_ => action(), null);
            _loop.RunUntil(() => _loop.Operations <= _dialogs.Count, ShowPages);
            Screen = ScreenText.Describe(_shown, _dialogs.FirstOrDefault());
            _output.Write(Screen);
        }

        private void Subscribe<TArguments>(string message)
        {
            MessagingCenter.Unsubscribe<Page, TArguments>(Subscriber, message);
            MessagingCenter.Subscribe<Page, TArguments>(Subscriber, message, (page, arguments) => _dialogs.Add(arguments));
        }

        /// <summary>
        /// Enables the pages now on screen as a platform does, and sends Appearing and
        /// Disappearing where the page on top changed; a web view on a page that appears reports
        /// its page loaded. True when something changed.
        /// </summary>
        private bool ShowPages()
        {
            var chain = new List<Page>();
            for (Page page = Application.Current?.MainPage; page != null; )
            {
                chain.Add(page);
                page.IsPlatformEnabled = true;
                if (page is FlyoutPage flyout)
                {
                    flyout.Flyout.IsPlatformEnabled = true;
                }
                page = (page as NavigationPage)?.CurrentPage ?? (page as FlyoutPage)?.Detail ?? (page as TabbedPage)?.CurrentPage;
            }
            if (chain.SequenceEqual(_shown))
            {
                return false;
            }
            var hidden = _shown.Except(chain).Reverse().ToList();
            var appearing = chain.Except(_shown).ToList();
            _shown = chain;
            hidden.ForEach(page => page.SendDisappearing());
            appearing.ForEach(page => page.SendAppearing());
            foreach (var web in appearing.OfType<ContentPage>().SelectMany(ScreenText.Visible).OfType<WebView>())
            {
                ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, (web.Source as UrlWebViewSource)?.Url, WebNavigationResult.Success));
            }
            return true;
        }

        private void Execute(string line)
        {
            if (_dialogs.Count > 0)
            {
                Answer(_dialogs[0], line);
                _dialogs.RemoveAt(0);
                return;
            }
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault() ?? "";
            if (command == "")
            {
                return;
            }
            if (command == "back")
            {
                Application.Current.MainPage.SendBackButtonPressed();
                return;
            }
            var view = words.Length > 1 ? ScreenText.Find(_shown, words[1]) : null;
            string argument = words.Length > 2 ? words[2] : "";
            if (view == null)
            {
                _output.WriteLine(words.Length > 1 ? "no view named " + words[1] : "unknown command: " + line);
                return;
            }
            switch (command)
            {
                case "tap":
                    Tap(view);
                    break;
                case "type":
                    // As on a keyboard: the field is cleared, then the text typed a key at a time.
                    var input = (InputView)view;
                    input.Text = "";
                    foreach (char key in argument)
                    {
                        input.Text += key;
                    }
                    break;
                case "pick":
                    ((Picker)view).SelectedIndex = int.Parse(argument);
                    break;
                case "toggle":
                    if (view is Switch toggle)
                    {
                        toggle.IsToggled = !toggle.IsToggled;
                    }
                    else
                    {
                        ((CheckBox)view).IsChecked = !((CheckBox)view).IsChecked;
                    }
                    break;
                case "date":
                    ((DatePicker)view).Date = DateTime.ParseExact(argument, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    break;
                case "item":
                    ((ListView)view).NotifyRowTapped(int.Parse(argument), null);
                    break;
                default:
                    _output.WriteLine("unknown command: " + line);
                    break;
            }
        }

        private static void Tap(View view)
        {
            if (view is IButtonController button)
            {
                button.SendClicked();
                return;
            }
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                tap.SendTapped(view);
            }
        }

        private static void Answer(object dialog, string line)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    alert.SetResult(alert.Accept != null && (line == "yes" || line == alert.Accept));
                    break;
                case PromptArguments prompt:
                    prompt.SetResult(line == "" ? null : line);
                    break;
                case ActionSheetArguments sheet:
                    sheet.SetResult(line == "" ? sheet.Cancel : line);
                    break;
            }
        }
    }
}
