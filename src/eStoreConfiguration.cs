/*
 * Holds an eStore module's display and behaviour options, read once from a settings hashtable and
 * exposed through read-only properties. Each private field starts at its initialiser or at one of
 * the ColorBox constants. The hashtable constructor then runs LoadSettings. There, string fields
 * are replaced only when their key is present. Bool and int fields are assigned the result of a
 * WebUtils parser that is handed the field's current value as its fallback. The parameterless
 * constructor skips loading, and no property has a setter, so values are fixed once construction
 * ends.
 */
using System;
using System.Collections;
using System.Web;
using mojoPortal.Business;
using mojoPortal.Web.Framework;
using eStore.Business;

namespace eStore.UI
{
    public class eStoreConfiguration
    {
        /// <summary>
        /// Defaults for the ColorBox options. Speed, opacity and slideshow speed are strings, so
        /// LoadSettings copies the setting text as-is, with no numeric parsing or range check.
        /// </summary>
        public const string ColorBoxDefaultTransition = "elastic";
        public const string ColorBoxDefaultTransitionSpeed = "350";
        public const string ColorBoxDefaultOpacity = ".7";
        /// <summary>
        /// Equals the literal false that initialises colorBoxUseSlideshow; that field does not
        /// reference this constant.
        /// </summary>
        public const bool ColorBoxDefaultUseSlideShow = false;
        public const string ColorBoxDefaultSlideShowSpeed = "3500";
        /// <summary>
        /// Initialiser for colorBoxSlideshowAuto, so ColorBoxSlideshowAuto returns true unless
        /// LoadSettings assigns a parsed value.
        /// </summary>
        public const bool ColorBoxDefaultSlideShowAuto = true;


        /// <summary>
        /// Skips LoadSettings, so each property returns its initialiser: for example,
        /// ShowStoreSetting is true, PageSizeSetting is 6 and WrapSetting is "circular".
        /// </summary>
        public eStoreConfiguration()
        {
        }

        /// <summary>
        /// A null hashtable surfaces as the ArgumentException thrown by LoadSettings, so this
        /// overload never yields an instance without settings.
        /// </summary>
        public eStoreConfiguration(Hashtable settings)
        {
            LoadSettings(settings);
        }

        /// <summary>
        /// Each statement reads one key into one field, and none reads another field, so their
        /// order does not change the result. For strings, a missing key leaves the initialiser in
        /// place. For bools and ints, the initialiser is what the parser receives as its fallback.
        /// </summary>
        private void LoadSettings(Hashtable settings)
        {
            // Checked before any field is written. The exception is ArgumentException rather than
            // ArgumentNullException, which matters to callers that catch by type.
            if (settings == null) { throw new ArgumentException("must pass in a hashtable of settings"); }

            // Passing the field itself as the fallback ties each parsed setting to its
            // initialiser. Here that is false, since requireLoginToOrder has none.
            requireLoginToOrder = WebUtils.ParseBoolFromHashtable(
                settings, "RequireLoginToOrderSetting",
                requireLoginToOrder);

            // String settings need the Contains guard because a Hashtable indexer returns null for
            // a missing key, and calling ToString on that would throw. A key that is present but
            // maps to null still reaches ToString.
            if (settings.Contains("eStoreLoaderSelectorSetting"))
                eStoreLoaderSelectorSetting = settings["eStoreLoaderSelectorSetting"].ToString();

            if (settings.Contains("AllEstoreLinkSetting"))
                allEstoreLinkSetting = settings["AllEstoreLinkSetting"].ToString();

            if (settings.Contains("CustomCssClassSetting"))
                customCssClassSetting = settings["CustomCssClassSetting"].ToString();

            if (settings.Contains("Step1TextSetting"))
                step1TextSetting = settings["Step1TextSetting"].ToString();

            if (settings.Contains("Step2TextSetting"))
                step2TextSetting = settings["Step2TextSetting"].ToString();

            if (settings.Contains("Step3TextSetting"))
                step3TextSetting = settings["Step3TextSetting"].ToString();

            if (settings.Contains("MainCompanySetting"))
                mainCompanySetting = settings["MainCompanySetting"].ToString();

            // PageSizeSetting falls back to 6. No range is enforced here, so a parsed zero or
            // negative value passes straight to callers.
            pageSizeSetting = WebUtils.ParseInt32FromHashtable(settings, "PageSizeSetting", pageSizeSetting);

            // ShowNameSetting and ShowPriceUSDSetting fall back to false. ShowImageSetting,
            // ShowPriceSetting, ShowPropertySetting and ShowPriceLabelSetting fall back to true,
            // per their initialisers.
            showNameSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowNameSetting", showNameSetting);
            showImageSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowImageSetting", showImageSetting);
            showPriceSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowPriceSetting", showPriceSetting);
            showPriceUSDSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowPriceUSDSetting", showPriceUSDSetting);
            showPropertySetting = WebUtils.ParseBoolFromHashtable(settings, "ShowPropertySetting", showPropertySetting);
            showPriceLabelSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowPriceLabelSetting", showPriceLabelSetting);

            if (settings.Contains("PriceLabelSetting"))
                priceLabelSetting = settings["PriceLabelSetting"].ToString();

            showNameBelowImageSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowNameBelowImageSetting", showNameBelowImageSetting);
                
            // Of the four link and description flags, only ShowAddCartLinkSetting starts true.
            // ShowNameBelowImageSetting above also starts false.
            showDetailLinkSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowDetailLinkSetting", showDetailLinkSetting);
            showCartLinkSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowCartLinkSetting", showCartLinkSetting);
            showAddCartLinkSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowAddCartLinkSetting", showAddCartLinkSetting);
            showDescriptionSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowDescriptionSetting", showDescriptionSetting);

            // DescriptionLengthSetting falls back to 200 and, like the other ints, is not bounded
            // here.
            descriptionLengthSetting = WebUtils.ParseInt32FromHashtable(settings, "DescriptionLengthSetting", descriptionLengthSetting);

            // Every flag in this group lacks an initialiser, so each returns false unless its key
            // supplies a value the parser turns into true.
            showSpecialProductsSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowSpecialProductsSetting", showSpecialProductsSetting);
            showDonationProductsSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowDonationProductsSetting", showDonationProductsSetting);
            showMostViewSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowMostViewSetting", showMostViewSetting);
            useSlideShowSettings = WebUtils.ParseBoolFromHashtable(settings, "UseSlideShowSettings", useSlideShowSettings);
            useTabSlideSettings = WebUtils.ParseBoolFromHashtable(settings, "UseTabSlideSettings", useTabSlideSettings);
            showNewProductsSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowNewProductsSetting", showNewProductsSetting);
            showPagerSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowPagerSetting", showPagerSetting);
            showOnlySpecialProductsSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowOnlySpecialProductsSetting", showOnlySpecialProductsSetting);

            // ViewAllLinkSetting and ViewAllLinkTextSetting stay empty strings when absent, while
            // SlideShowCssSettings keeps "tango".
            if (settings.Contains("ViewAllLinkSetting"))
                viewAllLinkSetting = settings["ViewAllLinkSetting"].ToString();

            if (settings.Contains("ViewAllLinkTextSetting"))
                viewAllLinkTextSetting = settings["ViewAllLinkTextSetting"].ToString();

            if (settings.Contains("SlideShowCssSettings"))
                slideShowCssSettings = settings["SlideShowCssSettings"].ToString();

            // UseEmailSystemOnlySetting starts true, unlike most flags read near it.
            useEmailSystemOnlySetting = WebUtils.ParseBoolFromHashtable(settings, "UseEmailSystemOnlySetting", useEmailSystemOnlySetting);

            // The four edge panel values are bools starting true. The centre panel value is parsed
            // as an Int32 and starts at 0.
            showBottomPanelSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowBottomPanelSetting", showBottomPanelSetting);
            showTopPanelSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowTopPanelSetting", showTopPanelSetting);
            showLeftPanelSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowLeftPanelSetting", showLeftPanelSetting);
            showRightPanelSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowRightPanelSetting", showRightPanelSetting);
            showCenterPanelSetting = WebUtils.ParseInt32FromHashtable(settings, "ShowCenterPanelSetting", showCenterPanelSetting);

            // The store, product admin, discount admin, order history, browse cart and report
            // flags all start true. The header and special-product flags after them start false.
            showStoreSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowStoreSetting", showStoreSetting);
            showProductAdminSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowProductAdminSetting", showProductAdminSetting);
            showDiscountAdminSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowDiscountAdminSetting", showDiscountAdminSetting);
            showOrderHistorySetting = WebUtils.ParseBoolFromHashtable(settings, "ShowOrderHistorySetting", showOrderHistorySetting);
            showBrowseCartSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowBrowseCartSetting", showBrowseCartSetting);
            showReportsSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowReportsSetting", showReportsSetting);
            showHeaderSpecialProductsSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowHeaderSpecialProductsSetting", showHeaderSpecialProductsSetting);
            showSpecialProductsCartSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowSpecialProductsCartSetting", showSpecialProductsCartSetting);
            showSpecialProductsLinkSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowSpecialProductsLinkSetting", showSpecialProductsLinkSetting);
            showSpecialProductsPriceSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowSpecialProductsPriceSetting", showSpecialProductsPriceSetting);
            showSpecialProductsDescriptionSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowSpecialProductsDescriptionSetting", showSpecialProductsDescriptionSetting);
            showSpecialProductsImageSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowSpecialProductsImageSetting", showSpecialProductsImageSetting);

            
            useMultiCategories = WebUtils.ParseBoolFromHashtable(settings, "UseMultiCategories", useMultiCategories);

            // Each ColorBox string falls back to its class constant: "elastic", "350" and ".7".
            if (settings.Contains("ColorBoxTransition"))
                colorBoxTransition = settings["ColorBoxTransition"].ToString();

            if (settings.Contains("ColorBoxTransitionSpeed"))
                colorBoxTransitionSpeed = settings["ColorBoxTransitionSpeed"].ToString();

            if (settings.Contains("ColorBoxOpacity"))
                colorBoxOpacity = settings["ColorBoxOpacity"].ToString();

            // PageSizeMode falls back to 4. No range is enforced here, and any meaning of each
            // number lies with callers.
            pageSizeMode = WebUtils.ParseInt32FromHashtable(settings, "PageSizeMode", pageSizeMode);

            useVerticalSetting = WebUtils.ParseBoolFromHashtable(settings, "UseVerticalSetting", useVerticalSetting);
            useRightToLeftSetting = WebUtils.ParseBoolFromHashtable(settings, "UseRightToLeftSetting", useRightToLeftSetting);

            // These ints fall back to their initialisers: start 1, offset 1, size 0, scroll item
            // 1, animation 200, and AutoSetting below 0.
            startSetting = WebUtils.ParseInt32FromHashtable(settings, "StartSetting", startSetting);
            offsetSetting = WebUtils.ParseInt32FromHashtable(settings, "OffsetSetting", offsetSetting);
            sizeSetting = WebUtils.ParseInt32FromHashtable(settings, "SizeSetting", sizeSetting);
            scrollItemSetting = WebUtils.ParseInt32FromHashtable(settings, "ScrollItemSetting", scrollItemSetting);
            animationSetting = WebUtils.ParseInt32FromHashtable(settings, "AnimationSetting", animationSetting);

            // EasingSetting stays empty when absent and WrapSetting stays "circular"; both are
            // copied without validation.
            if (settings.Contains("EasingSetting"))
                easingSetting = settings["EasingSetting"].ToString();

            autoSetting = WebUtils.ParseInt32FromHashtable(settings, "AutoSetting", autoSetting);

            if (settings.Contains("WrapSetting"))
                wrapSetting = settings["WrapSetting"].ToString();


            // ColorBoxUseSlideshow falls back to false, and ColorBoxSlideshowSpeed to "3500".
            colorBoxUseSlideshow = WebUtils.ParseBoolFromHashtable(settings, "ColorBoxUseSlideshow", colorBoxUseSlideshow);

            if (settings.Contains("ColorBoxSlideshowSpeed"))
                colorBoxSlideshowSpeed = settings["ColorBoxSlideshowSpeed"].ToString();

            // The key is spelled ColorBoxSlideShowAuto, with a capital S in Show, unlike the
            // property name. With a Hashtable that compares keys case-sensitively (its default),
            // the stored key must use this exact casing.
            colorBoxSlideshowAuto = WebUtils.ParseBoolFromHashtable(settings, "ColorBoxSlideShowAuto", colorBoxSlideshowAuto);

            


            // ShowPointDiscountSetting is read independently of UsePointSystem below; nothing here
            // makes one depend on the other.
            showPointDiscountSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowPointDiscountSetting", showPointDiscountSetting);

            // The key name differs from the field: EnableContentRatingInProductListSetting fills
            // EnableRatingsInProductList, so a lookup by property name would miss it.
            enableRatingsInProductList = WebUtils.ParseBoolFromHashtable(settings, "EnableContentRatingInProductListSetting", enableRatingsInProductList);
            enableRatingComments = WebUtils.ParseBoolFromHashtable(settings, "EnableRatingCommentsSetting", enableRatingComments);

            showLastestFirstSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowLastestFirstSetting", showLastestFirstSetting);


            // ShowLabel, ShowPanelComputerWorld and ShowPanelMore start true; UsePointSystem
            // starts false.
            showLabel = WebUtils.ParseBoolFromHashtable(settings, "ShowLabel", showLabel);
            showPanelComputerWorld = WebUtils.ParseBoolFromHashtable(settings, "ShowPanelComputerWorld", showPanelComputerWorld);
            showPanelMore = WebUtils.ParseBoolFromHashtable(settings, "ShowPanelMore", showPanelMore);
            usePointSystem = WebUtils.ParseBoolFromHashtable(settings, "UsePointSystem", usePointSystem);


            // These keys carry a Setting suffix that the properties lack: UseTaxSystemSetting,
            // IndexProductsSetting and UseMobileSetting fill UseTaxSystem, IndexProductsInSearch
            // and UseMobile.
            useTaxSystem    = WebUtils.ParseBoolFromHashtable(settings, "UseTaxSystemSetting", useTaxSystem);
            indexProductsInSearch = WebUtils.ParseBoolFromHashtable(settings, "IndexProductsSetting", indexProductsInSearch);
            useMobile = WebUtils.ParseBoolFromHashtable(settings, "UseMobileSetting", useMobile);
            transporterSetting = WebUtils.ParseBoolFromHashtable(settings, "TransporterSetting", transporterSetting);

            // The bool LoadByCategorySetting and the string EStoreLoadByCategorySettings come from
            // separate keys. The string stays empty unless its own key is present, whatever the
            // bool holds.
            loadByCategorySetting = WebUtils.ParseBoolFromHashtable(settings, "LoadByCategorySetting", loadByCategorySetting);

            if (settings.Contains("eStoreLoadByCategorySettings"))
                eStoreLoadByCategorySettings = settings["eStoreLoadByCategorySettings"].ToString();

           
        }

       

        private bool colorBoxUseSlideshow = false;
        public bool ColorBoxUseSlideshow
        {
            get { return colorBoxUseSlideshow; }
        }

        /// <summary>
        /// No initialiser, so TransporterSetting is false unless its key parses to true.
        /// </summary>
        private bool transporterSetting;
        public bool TransporterSetting
        {
            get { return transporterSetting; }
        }

        /// <summary>
        /// Starts at the class constant, so an instance built without settings still returns
        /// "elastic".
        /// </summary>
        private string colorBoxTransition = eStoreConfiguration.ColorBoxDefaultTransition;
        public string ColorBoxTransition
        {
            get { return colorBoxTransition; }
        }


        private bool useVerticalSetting;
        public bool UseVerticalSetting
        {
            get { return useVerticalSetting; }
        }

        private bool useRightToLeftSetting;
        public bool UseRightToLeftSetting
        {
            get { return useRightToLeftSetting; }
        }

        /// <summary>
        /// Start and offset begin at 1, not 0, so an unconfigured instance returns 1 for both.
        /// </summary>
        private int startSetting = 1;
        public int StartSetting
        {
            get { return startSetting; }
        }

        private int offsetSetting = 1;
        public int OffsetSetting
        {
            get { return offsetSetting; }
        }

        /// <summary>
        /// No initialiser: SizeSetting is 0 when unconfigured, unlike its neighbours that begin at
        /// 1.
        /// </summary>
        private int sizeSetting;
        public int SizeSetting
        {
            get { return sizeSetting; }
        }

        private int scrollItemSetting = 1;
        public int ScrollItemSetting
        {
            get { return scrollItemSetting; }
        }

        /// <summary>
        /// Starts at 200, the same number as DescriptionLengthSetting, but the two are separate
        /// fields read from separate keys.
        /// </summary>
        private int animationSetting = 200;
        public int AnimationSetting
        {
            get { return animationSetting; }
        }

        private string easingSetting = string.Empty;
        public string EasingSetting
        {
            get { return easingSetting; }
        }

        /// <summary>
        /// An int rather than a bool, starting at 0.
        /// </summary>
        private int autoSetting;
        public int AutoSetting
        {
            get { return autoSetting; }
        }

        /// <summary>
        /// Apart from the ColorBox constants, "circular" and SlideShowCssSettings' "tango" are the
        /// only non-empty string defaults; every other string starts empty.
        /// </summary>
        private string wrapSetting = "circular";
        public string WrapSetting
        {
            get { return wrapSetting; }
        }

        private string colorBoxTransitionSpeed = eStoreConfiguration.ColorBoxDefaultTransitionSpeed;
        public string ColorBoxTransitionSpeed
        {
            get { return colorBoxTransitionSpeed; }
        }

        private string colorBoxOpacity = eStoreConfiguration.ColorBoxDefaultOpacity;
        public string ColorBoxOpacity
        {
            get { return colorBoxOpacity; }
        }

        private string viewAllLinkSetting = string.Empty;
        public string ViewAllLinkSetting
        {
            get { return viewAllLinkSetting; }
        }

        private string viewAllLinkTextSetting = string.Empty;
        public string ViewAllLinkTextSetting
        {
            get { return viewAllLinkTextSetting; }
        }

        private bool useMultiCategories;
        public bool UseMultiCategories
        {
            get { return useMultiCategories; }
        }

        private string colorBoxSlideshowSpeed = eStoreConfiguration.ColorBoxDefaultSlideShowSpeed;
        public string ColorBoxSlideshowSpeed
        {
            get { return colorBoxSlideshowSpeed; }
        }

        private bool colorBoxSlideshowAuto = eStoreConfiguration.ColorBoxDefaultSlideShowAuto;
        public bool ColorBoxSlideshowAuto
        {
            get { return colorBoxSlideshowAuto; }
        }

        private bool showStoreSetting = true;
        public bool ShowStoreSetting
        {
            get { return showStoreSetting; }
        }

        private bool showSpecialProductsCartSetting;
        public bool ShowSpecialProductsCartSetting
        {
            get { return showSpecialProductsCartSetting; }
        }

        private bool useMobile;
        public bool UseMobile
        {
            get { return useMobile; }
        }

        private bool showSpecialProductsLinkSetting;
        public bool ShowSpecialProductsLinkSetting
        {
            get { return showSpecialProductsLinkSetting; }
        }

        private bool showSpecialProductsPriceSetting;
        public bool ShowSpecialProductsPriceSetting
        {
            get { return showSpecialProductsPriceSetting; }
        }

        private bool showSpecialProductsDescriptionSetting;
        public bool ShowSpecialProductsDescriptionSetting
        {
            get { return showSpecialProductsDescriptionSetting; }
        }

        private bool showSpecialProductsImageSetting;
        public bool ShowSpecialProductsImageSetting
        {
            get { return showSpecialProductsImageSetting; }
        }

        

        /// <summary>
        /// Starts false, like the other header and special-product flags, none of which has an
        /// initialiser.
        /// </summary>
        private bool showHeaderSpecialProductsSetting;
        public bool ShowHeaderSpecialProductsSetting
        {
            get { return showHeaderSpecialProductsSetting; }
        }

        private bool showProductAdminSetting = true;
        public bool ShowProductAdminSetting
        {
            get { return showProductAdminSetting; }
        }

        private bool showDiscountAdminSetting = true;
        public bool ShowDiscountAdminSetting
        {
            get { return showDiscountAdminSetting; }
        }

        private bool showOrderHistorySetting = true;
        public bool ShowOrderHistorySetting
        {
            get { return showOrderHistorySetting; }
        }

        private bool showBrowseCartSetting = true;
        public bool ShowBrowseCartSetting
        {
            get { return showBrowseCartSetting; }
        }

        private bool showReportsSetting = true;
        public bool ShowReportsSetting
        {
            get { return showReportsSetting; }
        }

        /// <summary>
        /// An int where the other panel values are bools; 0 when unconfigured.
        /// </summary>
        private int showCenterPanelSetting;
        public int ShowCenterPanelSetting
        {
            get { return showCenterPanelSetting; }
        }

        private bool showBottomPanelSetting = true;
        public bool ShowBottomPanelSetting
        {
            get { return showBottomPanelSetting; }
        }

        private bool showTopPanelSetting = true;
        public bool ShowTopPanelSetting
        {
            get { return showTopPanelSetting; }
        }

        private bool showLeftPanelSetting = true;
        public bool ShowLeftPanelSetting
        {
            get { return showLeftPanelSetting; }
        }

        private bool showRightPanelSetting = true;
        public bool ShowRightPanelSetting
        {
            get { return showRightPanelSetting; }
        }

        private bool useEmailSystemOnlySetting = true;
        public bool UseEmailSystemOnlySetting
        {
            get { return useEmailSystemOnlySetting; }
        }

        private bool showOnlySpecialProductsSetting;
        public bool ShowOnlySpecialProductsSetting
        {
            get { return showOnlySpecialProductsSetting; }
        }

        private bool showSpecialProductsSetting;
        public bool ShowSpecialProductsSetting
        {
            get { return showSpecialProductsSetting; }
        }

        private bool showDonationProductsSetting;
        public bool ShowDonationProductsSetting
        {
            get { return showDonationProductsSetting; }
        }

        private bool showPagerSetting;
        public bool ShowPagerSetting
        {
            get { return showPagerSetting; }
        }


        private bool showNewProductsSetting;
        public bool ShowNewProductsSetting
        {
            get { return showNewProductsSetting; }
        }

        private bool enableRatingsInProductList;
        public bool EnableRatingsInProductList
        {
            get { return enableRatingsInProductList; }
        }

        private bool enableRatingComments;
        public bool EnableRatingComments
        {
            get { return enableRatingComments; }
        }

        private bool indexProductsInSearch;
        public bool IndexProductsInSearch
        {
            get { return indexProductsInSearch; }
        }

        /// <summary>
        /// Read from the key eStoreLoaderSelectorSetting, which begins with a lowercase e, while
        /// the property begins with an uppercase E.
        /// </summary>
        private string eStoreLoaderSelectorSetting = string.Empty;
        public string EStoreLoaderSelectorSetting
        {
            get { return eStoreLoaderSelectorSetting; }
        }

        private string customCssClassSetting = string.Empty;
        public string CustomCssClassSetting
        {
            get { return customCssClassSetting; }
        }

        private string allEstoreLinkSetting = string.Empty;
        public string AllEstoreLinkSetting
        {
            get { return allEstoreLinkSetting; }
        }

        private string step1TextSetting = string.Empty;
        public string Step1TextSetting
        {
           get { return step1TextSetting; }
        }

        private string step2TextSetting = string.Empty;
        public string Step2TextSetting
        {
            get { return step2TextSetting; }
        }

        private string step3TextSetting = string.Empty;
        public string Step3TextSetting
        {
            get { return step3TextSetting; }
        }

        private string mainCompanySetting = string.Empty;
        public string MainCompanySetting
        {
            get { return mainCompanySetting; }
        }


        /// <summary>
        /// Starts at 6, which is also what the parameterless constructor leaves in place.
        /// </summary>
        private int pageSizeSetting = 6;
        public int PageSizeSetting
        {
            get { return pageSizeSetting; }
        }

        private bool showImageSetting = true;
        public bool ShowImageSetting
        {
            get { return showImageSetting; }
        }

        private bool showPriceSetting = true;
        public bool ShowPriceSetting
        {
            get { return showPriceSetting; }
        }

        /// <summary>
        /// Starts false, while the image and price flags beside it start true.
        /// </summary>
        private bool showNameSetting;
        public bool ShowNameSetting
        {
            get { return showNameSetting; }
        }

        private bool showPriceUSDSetting;
        public bool ShowPriceUSDSetting
        {
            get { return showPriceUSDSetting; }
        }

        private bool showPropertySetting = true;
        public bool ShowPropertySetting
        {
            get { return showPropertySetting; }
        }

        private bool showPriceLabelSetting = true;
        public bool ShowPriceLabelSetting
        {
            get { return showPriceLabelSetting; }
        }

        /// <summary>
        /// Empty unless "PriceLabelSetting" is present, like the other strings, so that callers fall
        /// back to the resource label.
        /// </summary>
        private string priceLabelSetting = string.Empty;
        public string PriceLabelSetting
        {
            get { return priceLabelSetting; }
        }

        private bool showNameBelowImageSetting;
        public bool ShowNameBelowImageSetting
        {
            get { return showNameBelowImageSetting; }
        }


        private bool showDetailLinkSetting;
        public bool ShowDetailLinkSetting
        {
            get { return showDetailLinkSetting; }
        }

        private bool showAddCartLinkSetting = true;
        public bool ShowAddCartLinkSetting
        {
            get { return showAddCartLinkSetting; }
        }

        /// <summary>
        /// Starts false, while ShowAddCartLinkSetting above starts true; they come from different
        /// keys.
        /// </summary>
        private bool showCartLinkSetting;
        public bool ShowCartLinkSetting
        {
            get { return showCartLinkSetting; }
        }

        private bool showDescriptionSetting;
        public bool ShowDescriptionSetting
        {
            get { return showDescriptionSetting; }
        }

        /// <summary>
        /// 200 is only the fallback. LoadSettings assigns whatever int the parser returns,
        /// including zero or a negative number.
        /// </summary>
        private int descriptionLengthSetting = 200;
        public int DescriptionLengthSetting
        {
            get { return descriptionLengthSetting; }
        }

        /// <summary>
        /// No initialiser, so RequireLoginToOrder is false unless RequireLoginToOrderSetting parses
        /// to true.
        /// </summary>
        private bool requireLoginToOrder;
        public bool RequireLoginToOrder
        {
            get { return requireLoginToOrder; }
        }

        private bool useTaxSystem;
        public bool UseTaxSystem
        {
            get { return useTaxSystem; }
        }

        private bool showLastestFirstSetting;
        public bool ShowLastestFirstSetting
        {
            get { return showLastestFirstSetting; }
        }

        private bool showLabel = true;
        public bool ShowLabel
        {
            get { return showLabel; }
        }


        /// <summary>
        /// Starts true, along with ShowLabel and ShowPanelMore.
        /// </summary>
        private bool showPanelComputerWorld = true;
        public bool ShowPanelComputerWorld
        {
            get { return showPanelComputerWorld; }
        }
       
        private bool showPanelMore = true;
        public bool ShowPanelMore
        {
            get { return showPanelMore; }
        }

        private bool showMostViewSetting;
        public bool ShowMostViewSetting
        {
            get { return showMostViewSetting; }
        }

        private bool useSlideShowSettings;
        public bool UseSlideShowSettings
        {
            get { return useSlideShowSettings; }
        }

        private bool useTabSlideSettings;
        public bool UseTabSlideSettings
        {
            get { return useTabSlideSettings; }
        }

        /// <summary>
        /// The explicit false here and on showPointDiscountSetting equals the default a bool field
        /// gets anyway.
        /// </summary>
        private bool loadByCategorySetting = false;
        public bool LoadByCategorySetting
        {
            get { return loadByCategorySetting; }
        }

        private bool showPointDiscountSetting = false;
        public bool ShowPointDiscountSetting
        {
            get { return showPointDiscountSetting; }
        }

        private bool usePointSystem;
        public bool UsePointSystem
        {
            get { return usePointSystem; }
        }


        /// <summary>
        /// Falls back to 4 and is separate from PageSizeSetting, which falls back to 6.
        /// </summary>
        private int pageSizeMode = 4;
        public int PageSizeMode
        {
            get { return pageSizeMode; }
        }

        /// <summary>
        /// Filled only from the key eStoreLoadByCategorySettings, with its trailing s; stays empty
        /// otherwise.
        /// </summary>
        private string eStoreLoadByCategorySettings = string.Empty;
        public string EStoreLoadByCategorySettings
        {
            get { return eStoreLoadByCategorySettings; }
        }

        /// <summary>
        /// "tango" is returned when the key is absent; a supplied value is copied without any check
        /// on its content.
        /// </summary>
        private string slideShowCssSettings = "tango";
        public string SlideShowCssSettings
        {
            get { return slideShowCssSettings; }
        }

    }
}
