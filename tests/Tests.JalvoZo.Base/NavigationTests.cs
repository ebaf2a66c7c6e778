/*
 * Covers navigation by key and view lookup by name. A page view model tagged with
 * NavigationCommand opens as CurrentPage and takes its title, key and menu item from the
 * parameters, unless the page set its own title. A command marked AutoRegisterNavigationCommand
 * runs instead of opening a page. A reserved empty key opens a bare PageViewModelBase, and unknown
 * or blank keys throw. The view locator maps ViewModels.XViewModel to Views.XView, else falls back
 * to a factory, else shows a "Not Found" text.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Styling;
using JalvoZo.Base.App;
using JalvoZo.Base.Attributes;
using JalvoZo.Base.MenusUnit;
using JalvoZo.Base.NavigationUnit;
using JalvoZo.ViewModel;
using Tests.JalvoZo.Base.ViewModels;

namespace Tests.JalvoZo.Base.ViewModels
{
    [NavigationCommand("Test.Page")]
    public class SampleViewModel : PageViewModelBase;

    [NavigationCommand("Test.Titled")]
    public class TitledViewModel : PageViewModelBase
    {
        /// <summary>
        /// The title is set here, and the navigator keeps it instead of the caption.
        /// </summary>
        public TitledViewModel() => Title = "Own title";
    }

    [AutoRegisterNavigationCommand]
    public class CountingCommand : INavigationCommand
    {
        /// <summary>
        /// Static, so the count carries over between runs; the test compares before and after
        /// rather than checking a fixed value.
        /// </summary>
        public static int Runs;
        public string Key => "Test.Counting";
        public void Execute(NavigationCommandContext context) => Runs++;
    }
}

namespace Tests.JalvoZo.Base.Views
{
    /// <summary>
    /// Pairs with SampleViewModel by the Views and ViewModels naming; TitledViewModel has no such
    /// view.
    /// </summary>
    public class SampleView : PageViewBase;
}

namespace Tests.JalvoZo.Base
{
    public class NavigationTests
    {
        [AvaloniaFact]
        public void NavigateTo_opens_pages_by_key()
        {
            AppEx.InitApp<TestApp>();
            var navigator = AppEx.GetRequiredService<IViewNavigator>();
            var changed = new List<string?>();
            // Records raised property names, so the test can show that one navigation raises
            // exactly one CurrentPage change.
            navigator.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
            var item = new MenuItemViewModel(new MenuItemModel { Key = "Test.Page" }, null);

            navigator.NavigateTo(new NavigateParams("Test.Page", "Caption", false, false, item));
            var page = Assert.IsType<SampleViewModel>(navigator.CurrentPage);
            Assert.Equal(("Caption", "Test.Page", item), (page.Title, page.Key, page.MenuItemInfo));
            Assert.Equal(["CurrentPage"], changed);

            navigator.NavigateTo(new NavigateParams("Test.Titled", "Caption", false, false, item));
            Assert.Equal("Own title", navigator.CurrentPage!.Title);

            // PAGEBASE.EMPTY resolves to a plain PageViewModelBase, not a subclass.
            navigator.NavigateTo(new NavigateParams("PAGEBASE.EMPTY"));
            Assert.Equal(typeof(PageViewModelBase), navigator.CurrentPage!.GetType());

            var runs = CountingCommand.Runs;
            navigator.NavigateTo(new NavigateParams("Test.Counting"));
            Assert.Equal(runs + 1, CountingCommand.Runs);

            // A key that no page or command declares throws NavigationCommandNotFoundException.
            Assert.Throws<NavigationCommandNotFoundException>(() => navigator.NavigateTo(new NavigateParams("No.Such")));
            // A whitespace-only key is rejected as null.
            Assert.Throws<ArgumentNullException>(() => navigator.NavigateTo(new NavigateParams(" ")));
        }

        [AvaloniaFact]
        public void ViewLocator_builds_the_view_by_name_else_the_factory_or_not_found()
        {
            var model = new SampleViewModel();
            // The view is found by replacing ViewModels with Views and the suffix, and it gets the
            // model as its DataContext.
            var view = Assert.IsType<Views.SampleView>(AppEx.ViewLocatorBuild(model));
            Assert.Same(model, view.DataContext);
            // The view derives from PageViewBase, whose XAML brings its resources.
            Assert.True(view.TryFindResource("MenuButton.Foreground", ThemeVariant.Light, out _));

            var factoryControl = new Border();
            // A factory that returns true supplies the control itself.
            Assert.Same(factoryControl, AppEx.ViewLocatorBuild(new TitledViewModel(), _ => Tuple.Create<Control, bool>(factoryControl, true)));
            // A factory that returns false falls through to a TextBlock naming the view type that
            // was expected.
            var notFound = AppEx.ViewLocatorBuild(new TitledViewModel(), _ => Tuple.Create<Control, bool>(factoryControl, false));
            Assert.Equal("Not Found: Tests.JalvoZo.Base.Views.TitledView", Assert.IsType<TextBlock>(notFound).Text);

            Assert.True(AppEx.ViewLocatorMatch<string>("a view model"));
            Assert.True(AppEx.ViewLocatorMatch<string>(model));
            // Both a string and the page view model match, but an int does not.
            Assert.False(AppEx.ViewLocatorMatch<string>(42));
        }
    }
}
