#pragma warning disable 1591

using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DeckShelf {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\Documentos\\Proyectos de Programacion\\dotNet C#\\DeckShelf\\DeckShelf\\DeckShelf\\PopularDecks" +
        ".xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public class PopularDecks : global::Xamarin.Forms.ContentPage {
        private bool created;

        public MainPage parent;

        private SavedDecks savedDecksPage;

        private global::DeckShelf.Services.DeckType selectedType;

        private global::System.Random random = new global::System.Random();

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.StackLayout decks_stackLayout;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.StackLayout taskbar;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.Picker t_battlePicker;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.ActivityIndicator loadingIndicator;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.Label loadingLabel;

        public PopularDecks() {
            this.InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            if(!this.created)
            {
                this.savedDecksPage = this.parent.Children[1] as SavedDecks;
                this.loadingLabel.Text = global::DeckShelf.Resources.Localization.Get("loading_popular_decks");
                this.t_battlePicker.ItemsSource = new System.Collections.Generic.List<string>{ global::DeckShelf.Resources.Localization.Get("battle_type_all"),
                                                                                                global::DeckShelf.Resources.Localization.Get("battle_type_gc"),
                                                                                                global::DeckShelf.Resources.Localization.Get("battle_type_ladder"),
                                                                                                global::DeckShelf.Resources.Localization.Get("battle_type_top_ladder"),
                                                                                                global::DeckShelf.Resources.Localization.Get("battle_type_2v2"),
                                                                                                global::DeckShelf.Resources.Localization.Get("battle_type_gc_winrate"),
                                                                                                global::DeckShelf.Resources.Localization.Get("battle_type_ladder_winrate")};
                                                                                                
                this.t_battlePicker.SelectedIndex = 0;
                this.created = true;
            }
            
            base.OnAppearing();
        }
        
        private async System.Threading.Tasks.Task<bool> GetDecks()
        {
            var decks = await Services.DeckCrawler.GetPopularDecks(this.selectedType);

            var tasks  = new System.Collections.Generic.List<System.Threading.Tasks.Task>();
            tasks.Add(System.Threading.Tasks.Task.Run(async () => await this.loadingIndicator.FadeTo(0, 50)));
            tasks.Add(System.Threading.Tasks.Task.Run(async () => await this.loadingLabel.FadeTo(0, 50)));

            if (decks == null)
            {
                await System.Threading.Tasks.Task.WhenAll(tasks.ToArray());

                this.loadingIndicator.IsVisible = false;
                this.loadingLabel.IsVisible = false;

                if (Services.DeckCrawler.parseError)
                {
                    await this.DisplayAlert(global::DeckShelf.Resources.Localization.Get("error_parsing_decks_title"), global::DeckShelf.Resources.Localization.Get("error_parsing_decks_message"), global::DeckShelf.Resources.Localization.Get("ok"));
                }
                return false;   
            }
            
            decks.ToList().ForEach(deck => CreateCompactCard(deck));
            
            await System.Threading.Tasks.Task.WhenAll(tasks.ToArray());
            
            this.loadingIndicator.IsVisible = false;
            this.loadingLabel.IsVisible = false;
            
            foreach (var child in this.decks_stackLayout.Children)
            {
                child.FadeTo(1, 100);
                await System.Threading.Tasks.Task.Delay(30);
            }
            
            return true;    
        }
        
        private void CreateCompactCard(Services.ExtractedDeck deck)
        {
            var deckCardNames = deck.CardKeys.Select(x => CardUtils.FindCardByKey(x).name).ToList();

            var card                = new global::DeckShelf.Layout.CompactDeck();
            card.DeckName           = deck.Name;
            card.Deck               = deckCardNames;
            card.AvgElixir          = Extensions.DeckUtils.GetAverageElixirCost(deckCardNames).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
            card.Opacity            = 0;
            card.OnAddClicked       += OnCardAddClicked;
            card.OnExportClicked    += OnCardExportClicked;
            
            this.decks_stackLayout.Children.Add(card);
        }

        private void OnCardExportClicked(object sender, System.Collections.Generic.List<string> deckCards)
        {
            if (Extensions.URLUtils.BuildDeckUrl(deckCards, Extensions.UrlType.ShareURL) == null)
            {
                if(this.parent.FirstInterstitial || this.random.Next(0, 3) == 0)
                {
                    Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ClosedAction = () =>
                    {

                    };
                    Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ShowInterstitial();

                    Acr.UserDialogs.UserDialogs.Instance.Toast(global::DeckShelf.Resources.Localization.Get("error_export_card"));
                    this.parent.FirstInterstitial = false;
                    return;
                }
                Acr.UserDialogs.UserDialogs.Instance.Toast(global::DeckShelf.Resources.Localization.Get("error_export_card"));
                return;
            }
            
            var toastConfig = new Acr.UserDialogs.ToastConfig(global::DeckShelf.Resources.Localization.Get("opening_in_cr"));
            toastConfig.Action = new Acr.UserDialogs.ToastAction
            {
                Text = global::DeckShelf.Resources.Localization.Get("not_working"),
                TextColor = System.Drawing.Color.FromArgb(66, 134, 244),
                Action = () =>
                {
                    Xamarin.Forms.Device.OpenUri(new System.Uri(Extensions.URLUtils.BuildDeckUrl(deckCards, Extensions.UrlType.ShareURL)));
                }
            };
            toastConfig.Duration = System.TimeSpan.FromSeconds(25);
            Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
            
            if (this.parent.FirstInterstitial || this.random.Next(0, 3) == 0)
            {
                Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ClosedAction = () =>
                {
                    Xamarin.Forms.Device.OpenUri(new System.Uri(Extensions.URLUtils.BuildDeckUrl(deckCards, Extensions.UrlType.ShareURL)));
                };
                Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                this.parent.FirstInterstitial = false;
            }
            else
            {
                Xamarin.Forms.Device.OpenUri(new System.Uri(Extensions.URLUtils.BuildDeckUrl(deckCards, Extensions.UrlType.ShareURL)));
            }
        }
        
        private void OnCardAddClicked(object sender, SavedDeck deck)
        {
            if (this.random.Next(0,6) == 0)
            {
                Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ClosedAction = () =>
                {
                    AddDeckToSaved(deck);
                };
                Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                this.parent.FirstInterstitial = false;
            }
            else
            {
                AddDeckToSaved(deck);
            }
            ((global::DeckShelf.Layout.CompactDeck)sender).SetAlreadyAdded();
        }
        
        private void AddDeckToSaved(SavedDeck deck)
        {
            if (Extensions.DeckUtils.IndexOfDeck(deck) < 0) 
            {
                Extensions.DeckUtils.Decks.Add(deck);
                Extensions.DeckUtils.SaveDecks();
                this.savedDecksPage.CreateNewCard(deck);
            }
        }
        
        async void OnBattlePickerChanged(object sender, System.EventArgs e)
        {
            if (this.t_battlePicker.SelectedIndex > 6)
            {
                return;
            }

            this.selectedType = (Services.DeckType)this.t_battlePicker.SelectedIndex;

            this.t_battlePicker.IsEnabled = false;
            foreach (var child in this.decks_stackLayout.Children)
            {
                child.FadeTo(0, 50);
            }
            await Task.Delay(50);
            this.decks_stackLayout.Children.Clear();

            this.loadingIndicator.IsVisible = true;
            this.loadingLabel.IsVisible = true;

            var tasks  = new System.Collections.Generic.List<System.Threading.Tasks.Task>();
            tasks.Add(System.Threading.Tasks.Task.Run(async () => await this.loadingIndicator.FadeTo(1, 50)));
            tasks.Add(System.Threading.Tasks.Task.Run(async () => await this.loadingLabel.FadeTo(1, 50)));

            await System.Threading.Tasks.Task.WhenAll(tasks.ToArray());

            bool res = await this.GetDecks();
            if (res)
            {
                if (this.random.Next(0, 3) == 0)
                {
                    Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ClosedAction = () =>
                    {

                    };
                    Xamarin.Forms.DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                    this.parent.FirstInterstitial = false;
                }
                
            }
            else
            {
                var toastConfig = new Acr.UserDialogs.ToastConfig(global::DeckShelf.Resources.Localization.Get("error_retrieving_decks"));
                Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
            }

            this.t_battlePicker.IsEnabled = true;
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
                    AssemblyName = typeof(global::DeckShelf.PopularDecks).Assembly.GetName(),
                    ResourcePath = "PopularDecks.xaml",
                })) {
                this.__InitComponentRuntime();
                return;
            }
            if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(base.GetType()) != null)) {
                this.__InitComponentRuntime();
                return;
            }
            global::FFImageLoading.Forms.CachedImage backgroundLayer = new global::FFImageLoading.Forms.CachedImage();
            global::Xamarin.Forms.StackLayout decks_stackLayout_nonew = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.ScrollView decksScrollView = new global::Xamarin.Forms.ScrollView();
            global::FFImageLoading.Forms.CachedImage toolbarBackground = new global::FFImageLoading.Forms.CachedImage();
            global::FFImageLoading.Forms.CachedImage battleIcon = new global::FFImageLoading.Forms.CachedImage();
            global::Xamarin.Forms.On types_iOSOn = new global::Xamarin.Forms.On();
            global::Xamarin.Forms.On types_AndroidOn = new global::Xamarin.Forms.On();
            global::Xamarin.Forms.OnPlatform<string> types_OnPlatform = new global::Xamarin.Forms.OnPlatform<string>();
            global::Xamarin.Forms.Picker t_battlePicker_nonew = new global::Xamarin.Forms.Picker();
            global::Xamarin.Forms.StackLayout taskbar_nonew = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.ActivityIndicator loadingIndicator_nonew = new global::Xamarin.Forms.ActivityIndicator();
            global::Xamarin.Forms.On types_iOSOn1 = new global::Xamarin.Forms.On();
            global::Xamarin.Forms.On types_AndroidOn1 = new global::Xamarin.Forms.On();
            global::Xamarin.Forms.OnPlatform<string> types_OnPlatform1 = new global::Xamarin.Forms.OnPlatform<string>();
            global::Xamarin.Forms.Label loadingLabel_nonew = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.StackLayout centerLoadingStack = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.AbsoluteLayout pageLayout = new global::Xamarin.Forms.AbsoluteLayout();
            global::System.Object types = this;
            global::Xamarin.Forms.Internals.INameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("decks_stackLayout", decks_stackLayout_nonew);
            if (decks_stackLayout_nonew.StyleId == null)
                decks_stackLayout_nonew.StyleId = "decks_stackLayout";
            nameScope.RegisterName("taskbar", taskbar_nonew);
            if (taskbar_nonew.StyleId == null)
                taskbar_nonew.StyleId = "taskbar";
            nameScope.RegisterName("t_battlePicker", t_battlePicker_nonew);
            if (t_battlePicker_nonew.StyleId == null)
                t_battlePicker_nonew.StyleId = "t_battlePicker";
            nameScope.RegisterName("loadingIndicator", loadingIndicator_nonew);
            if (loadingIndicator_nonew.StyleId == null)
                loadingIndicator_nonew.StyleId = "loadingIndicator";
            nameScope.RegisterName("loadingLabel", loadingLabel_nonew);
            if (loadingLabel_nonew.StyleId == null)
                loadingLabel_nonew.StyleId = "loadingLabel";
            this.decks_stackLayout = decks_stackLayout_nonew;
            this.taskbar = taskbar_nonew;
            this.t_battlePicker = t_battlePicker_nonew;
            this.loadingIndicator = loadingIndicator_nonew;
            this.loadingLabel = loadingLabel_nonew;
            pageLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            pageLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            backgroundLayer.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            backgroundLayer.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0D, 0D, 1D, 1D));
            backgroundLayer.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.AspectFill);
            backgroundLayer.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("Resources/blue_squares.png"));
            backgroundLayer.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            pageLayout.Children.Add(backgroundLayer);
            decksScrollView.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0D, 0D, 1D, 1D));
            decksScrollView.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.SizeProportional);
            decks_stackLayout_nonew.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0D, 70D, 0D, 20D));
            decks_stackLayout_nonew.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
            decks_stackLayout_nonew.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 15D);
            decksScrollView.Content = decks_stackLayout_nonew;
            pageLayout.Children.Add(decksScrollView);
            toolbarBackground.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("Resources/toolbar.png"));
            toolbarBackground.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0D, 0D, 1D, 60D));
            toolbarBackground.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            toolbarBackground.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
            pageLayout.Children.Add(toolbarBackground);
            taskbar_nonew.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
            taskbar_nonew.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 5D);
            taskbar_nonew.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10D, 0D, 10D, 0D));
            taskbar_nonew.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0D, 0D, 1D, 60D));
            taskbar_nonew.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            taskbar_nonew.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            battleIcon.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("Resources/battle.png"));
            battleIcon.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            battleIcon.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 40D);
            taskbar_nonew.Children.Add(battleIcon);
            global::Xamarin.Forms.Picker t_battlePicker_nonew1 = t_battlePicker_nonew;
            global::Xamarin.Forms.BindableProperty fontSizeProperty = global::Xamarin.Forms.Picker.FontSizeProperty;
            global::Xamarin.Forms.FontSizeConverter fontSizeConverter = new global::Xamarin.Forms.FontSizeConverter();
            string text = "14";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider1 = serviceProvider;
            global::System.Type serviceType = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
            object[] instance = new object[4];
            instance[0] = t_battlePicker_nonew;
            instance[1] = taskbar_nonew;
            instance[2] = pageLayout;
            instance[3] = types;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider provideValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(instance, global::Xamarin.Forms.Picker.FontSizeProperty, nameScope);
            object service = provideValueTarget;
            serviceProvider1.Add(serviceType, provideValueTarget);
            serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), service);
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider2 = serviceProvider;
            global::System.Type serviceType1 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver xmlNamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            xmlNamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
            xmlNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            xmlNamespaceResolver.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
            xmlNamespaceResolver.Add("local", "clr-namespace:DeckShelf.Layout");
            serviceProvider2.Add(serviceType1, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(xmlNamespaceResolver, typeof(global::DeckShelf.PopularDecks).Assembly));
            serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(44, 21)));
            t_battlePicker_nonew1.SetValue(fontSizeProperty, ((global::Xamarin.Forms.IExtendedTypeConverter)fontSizeConverter).ConvertFromInvariantString(text, serviceProvider));
            t_battlePicker_nonew.SetValue(global::Xamarin.Forms.Picker.TextColorProperty, new global::Xamarin.Forms.Color(1D, 1D, 1D, 1D));
            t_battlePicker_nonew.SetValue(global::Xamarin.Forms.VisualElement.OpacityProperty, 0.9D);
            t_battlePicker_nonew.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            t_battlePicker_nonew.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            t_battlePicker_nonew.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color(0D, 0D, 0D, 0.20000000298023224D));
            t_battlePicker_nonew.SelectedIndexChanged += OnBattlePickerChanged;
            global::Xamarin.Forms.On platform = types_iOSOn;
            global::System.Collections.Generic.List<string> list = new global::System.Collections.Generic.List<string>(1);
            list.Add("iOS");
            platform.Platform = list;
            types_iOSOn.Value = "null";
            types_OnPlatform.Platforms.Add(types_iOSOn);
            global::Xamarin.Forms.On platform1 = types_AndroidOn;
            global::System.Collections.Generic.List<string> list1 = new global::System.Collections.Generic.List<string>(1);
            list1.Add("Android");
            platform1.Platform = list1;
            types_AndroidOn.Value = "Supercell-magic.ttf#Supercell-Magic";
            types_OnPlatform.Platforms.Add(types_AndroidOn);
            t_battlePicker_nonew.SetValue(global::Xamarin.Forms.Picker.FontFamilyProperty, (string)types_OnPlatform);
            taskbar_nonew.Children.Add(t_battlePicker_nonew);
            pageLayout.Children.Add(taskbar_nonew);
            centerLoadingStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            centerLoadingStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
            centerLoadingStack.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0.5D, 0.5D, -1D, -1D));
            centerLoadingStack.SetValue(global::Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, global::Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional);
            loadingIndicator_nonew.SetValue(global::Xamarin.Forms.ActivityIndicator.ColorProperty, global::Xamarin.Forms.Color.White);
            loadingIndicator_nonew.SetValue(global::Xamarin.Forms.ActivityIndicator.IsRunningProperty, true);
            loadingIndicator_nonew.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 50D);
            loadingIndicator_nonew.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 50D);
            centerLoadingStack.Children.Add(loadingIndicator_nonew);
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.Label.TextProperty, "Loading decks...");
            global::Xamarin.Forms.Label loadingLabel_nonew1 = loadingLabel_nonew;
            global::Xamarin.Forms.BindableProperty fontSizeProperty1 = global::Xamarin.Forms.Label.FontSizeProperty;
            global::Xamarin.Forms.FontSizeConverter fontSizeConverter1 = new global::Xamarin.Forms.FontSizeConverter();
            string text1 = "12";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider3 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider4 = serviceProvider3;
            global::System.Type serviceType2 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
            object[] instance1 = new object[4];
            instance1[0] = loadingLabel_nonew;
            instance1[1] = centerLoadingStack;
            instance1[2] = pageLayout;
            instance1[3] = types;
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider provideValueTarget1 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(instance1, global::Xamarin.Forms.Label.FontSizeProperty, nameScope);
            object service1 = provideValueTarget1;
            serviceProvider4.Add(serviceType2, provideValueTarget1);
            serviceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), service1);
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider5 = serviceProvider3;
            global::System.Type serviceType3 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver xmlNamespaceResolver1 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            xmlNamespaceResolver1.Add("", "http://xamarin.com/schemas/2014/forms");
            xmlNamespaceResolver1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            xmlNamespaceResolver1.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
            xmlNamespaceResolver1.Add("local", "clr-namespace:DeckShelf.Layout");
            serviceProvider5.Add(serviceType3, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(xmlNamespaceResolver1, typeof(global::DeckShelf.PopularDecks).Assembly));
            serviceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(63, 70)));
            loadingLabel_nonew1.SetValue(fontSizeProperty1, ((global::Xamarin.Forms.IExtendedTypeConverter)fontSizeConverter1).ConvertFromInvariantString(text1, serviceProvider3));
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(1D, 0.98823529481887817D, 0.9568627476692200D, 1D));
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 120D);
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 4);
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            global::Xamarin.Forms.On platform2 = types_iOSOn1;
            global::System.Collections.Generic.List<string> list2 = new global::System.Collections.Generic.List<string>(1);
            list2.Add("iOS");
            platform2.Platform = list2;
            types_iOSOn1.Value = "null";
            types_OnPlatform1.Platforms.Add(types_iOSOn1);
            global::Xamarin.Forms.On platform3 = types_AndroidOn1;
            global::System.Collections.Generic.List<string> list3 = new global::System.Collections.Generic.List<string>(1);
            list3.Add("Android");
            platform3.Platform = list3;
            types_AndroidOn1.Value = "Supercell-magic.ttf#Supercell-Magic";
            types_OnPlatform1.Platforms.Add(types_AndroidOn1);
            loadingLabel_nonew.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, (string)types_OnPlatform1);
            centerLoadingStack.Children.Add(loadingLabel_nonew);
            pageLayout.Children.Add(centerLoadingStack);
            this.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, pageLayout);
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::DeckShelf.PopularDecks));
            this.decks_stackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "decks_stackLayout");
            this.taskbar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "taskbar");
            this.t_battlePicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "t_battlePicker");
            this.loadingIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "loadingIndicator");
            this.loadingLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "loadingLabel");
        }
    }
}

#pragma warning restore 1591
