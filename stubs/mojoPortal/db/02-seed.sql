-- Host stand-in: the seeded site. Page 9 is the store page; module 1 is the store module on it.
insert into mp_sites (siteid, siteguid, sitename, defaultemailfromaddress, defaultfromemailalias)
values (1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', 'eStore demo', 'shop@estore.example', 'eStore demo');

insert into mp_pages (pageid, pageguid, siteid, pagename, url, sortorder) values
 (1,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1001', 1, 'Home', '/', 1),
 (9,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1009', 1, 'Store', '/store.aspx', 2),
 (10, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1010', 1, 'Bank transfer', '/thanh-toan-qua-ngan-hang.aspx', 3),
 (11, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1011', 1, 'Pay at the office', '/thanh-toan-tai-van-phong-cong-ty.aspx', 4);

insert into mp_modules (moduleid, moduleguid, siteid, featureguid, featurename, moduletitle, controlsrc) values
 (1,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2001', 1, '699c9a81-3238-4b6b-840a-771efd8d3b63', 'eStore', 'Store', '~/eStore/Modules/eStoreModule.ascx'),
 (2,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2002', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3002', 'eStore Menu', 'Categories', '~/eStore/Modules/eStoreMenuModule.ascx'),
 (3,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2003', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3003', 'eStore Search', 'Search', '~/eStore/Modules/eStoreSearchModule.ascx'),
 (4,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2004', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3004', 'eStore Filter', 'Filter', '~/eStore/Modules/eStoreFilterModule.ascx'),
 (5,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2005', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3005', 'eStore Cart', 'Cart', '~/eStore/Modules/eStoreCartModule.ascx'),
 (6,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2006', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3006', 'eStore Recently Viewed', 'Recently viewed', '~/eStore/Modules/eStoreProductRecentlyModule.ascx'),
 (7,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2007', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3007', 'eStore Tags', 'Tags', '~/eStore/Modules/eStoreProductTagModule.ascx'),
 (8,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2008', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3008', 'eStore Loader', 'Featured products', '~/eStore/Modules/eStoreLoaderModule.ascx'),
 (9,  '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2009', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3009', 'eStore Bank Payment', 'Bank transfer', '~/eStore/Modules/BankPayMent.ascx'),
 (10, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2010', 1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e3010', 'eStore Local Payment', 'Pay at the office', '~/eStore/Modules/LocalPayMent.ascx');

insert into mp_pagemodules (pageid, moduleid, panename, moduleorder) values
 (9, 1, 'center', 1),
 (9, 2, 'left', 1), (9, 3, 'left', 2), (9, 4, 'left', 3), (9, 5, 'left', 4),
 (9, 6, 'right', 1), (9, 7, 'right', 2),
 (1, 8, 'center', 1),
 (10, 9, 'center', 1),
 (11, 10, 'center', 1);

-- Every widget shows the store module 1 on page 9; the key is edited through the store selector control.
insert into mp_modulesettings (moduleid, settingname, settingvalue, controlsrc)
select m, 'eStoreLoaderSelectorSetting', '1-9', '~/eStore/Controls/eStoreSelectorSetting.ascx'
from unnest(array[2, 3, 4, 5, 6, 7, 8]) as m;

-- Seeded users: see the README for their passwords.
insert into mp_users (userid, userguid, siteid, name, email, password, roles) values
 (1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e4001', 1, 'Admin', 'admin@estore.example', 'admin123', 'Admins;'),
 (2, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e4002', 1, 'Customer', 'customer@estore.example', 'customer123', '');

insert into mp_friendlyurls (siteid, siteguid, pageguid, friendlyurl, realurl) values
 (1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1009', '/store.aspx', '~/Default.aspx?pageid=9'),
 (1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1010', '/thanh-toan-qua-ngan-hang.aspx', '~/Default.aspx?pageid=10'),
 (1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1011', '/thanh-toan-tai-van-phong-cong-ty.aspx', '~/Default.aspx?pageid=11'),
 (1, '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e1001', '/', '~/Default.aspx?pageid=1');

insert into mp_geocountries (guid, name, isocode2) values
 ('5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5001', 'Viet Nam', 'VN'),
 ('5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5002', 'United States', 'US');
update mp_sites set defaultcountryguid = '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5001' where siteid = 1;

insert into mp_taxclasses (guid, siteguid, title, description) values
 ('5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e6001', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', 'Taxable', 'Goods with VAT'),
 ('5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e6002', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', 'Not taxable', 'Goods without VAT');

-- Past sales of the store module, so the sales summary has rows from the start.
insert into mp_commercereport (rowguid, siteguid, moduleguid, moduletitle, orderguid, userguid, username, useremail, itemname, quantity, subtotal, orderdateutc) values
 ('5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e7001', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2001', 'Store', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e8001', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e4002', 'Customer', 'customer@estore.example', 'Sample order', 2, 300000, '2026-10-05 10:00'),
 ('5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e7002', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2001', 'Store', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e8002', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e4002', 'Customer', 'customer@estore.example', 'Sample order', 1, 150000, '2026-11-12 15:30');

-- The store and loader modules' settings, at the values the plug-in uses when a key is missing.
insert into mp_modulesettings (moduleid, settingname, settingvalue)
select m, s.name, s.value from unnest(array[1, 8]) as m, (values
 ('RequireLoginToOrderSetting', 'false'),
 ('PageSizeSetting', '6'),
 ('ShowNameSetting', 'false'),
 ('ShowImageSetting', 'true'),
 ('ShowPriceSetting', 'true'),
 ('ShowPriceUSDSetting', 'false'),
 ('ShowPropertySetting', 'true'),
 ('ShowPriceLabelSetting', 'true'),
 ('ShowNameBelowImageSetting', 'false'),
 ('ShowDetailLinkSetting', 'false'),
 ('ShowCartLinkSetting', 'false'),
 ('ShowAddCartLinkSetting', 'true'),
 ('ShowDescriptionSetting', 'false'),
 ('DescriptionLengthSetting', '200'),
 ('ShowSpecialProductsSetting', 'false'),
 ('ShowDonationProductsSetting', 'false'),
 ('ShowMostViewSetting', 'false'),
 ('UseSlideShowSettings', 'false'),
 ('UseTabSlideSettings', 'false'),
 ('ShowNewProductsSetting', 'false'),
 ('ShowPagerSetting', 'false'),
 ('ShowOnlySpecialProductsSetting', 'false'),
 ('UseEmailSystemOnlySetting', 'true'),
 ('ShowBottomPanelSetting', 'true'),
 ('ShowTopPanelSetting', 'true'),
 ('ShowLeftPanelSetting', 'true'),
 ('ShowRightPanelSetting', 'true'),
 ('ShowCenterPanelSetting', '0'),
 ('ShowStoreSetting', 'true'),
 ('ShowProductAdminSetting', 'true'),
 ('ShowDiscountAdminSetting', 'true'),
 ('ShowOrderHistorySetting', 'true'),
 ('ShowBrowseCartSetting', 'true'),
 ('ShowReportsSetting', 'true'),
 ('ShowHeaderSpecialProductsSetting', 'false'),
 ('ShowSpecialProductsCartSetting', 'false'),
 ('ShowSpecialProductsLinkSetting', 'false'),
 ('ShowSpecialProductsPriceSetting', 'false'),
 ('ShowSpecialProductsDescriptionSetting', 'false'),
 ('ShowSpecialProductsImageSetting', 'false'),
 ('UseMultiCategories', 'false'),
 ('PageSizeMode', '4'),
 ('UseVerticalSetting', 'false'),
 ('UseRightToLeftSetting', 'false'),
 ('StartSetting', '1'),
 ('OffsetSetting', '1'),
 ('SizeSetting', '0'),
 ('ScrollItemSetting', '1'),
 ('AnimationSetting', '200'),
 ('AutoSetting', '0'),
 ('ColorBoxUseSlideshow', 'false'),
 ('ColorBoxSlideShowAuto', 'true'),
 ('ShowPointDiscountSetting', 'false'),
 ('EnableContentRatingInProductListSetting', 'false'),
 ('EnableRatingCommentsSetting', 'false'),
 ('ShowLastestFirstSetting', 'false'),
 ('ShowLabel', 'true'),
 ('ShowPanelComputerWorld', 'true'),
 ('ShowPanelMore', 'true'),
 ('UsePointSystem', 'false'),
 ('UseTaxSystemSetting', 'false'),
 ('IndexProductsSetting', 'false'),
 ('UseMobileSetting', 'false'),
 ('TransporterSetting', 'false'),
 ('LoadByCategorySetting', 'false'),
 ('AllEstoreLinkSetting', ''),
 ('CustomCssClassSetting', ''),
 ('Step1TextSetting', ''),
 ('Step2TextSetting', ''),
 ('Step3TextSetting', ''),
 ('MainCompanySetting', ''),
 ('ViewAllLinkSetting', ''),
 ('ViewAllLinkTextSetting', ''),
 ('SlideShowCssSettings', 'tango'),
 ('ColorBoxTransition', 'elastic'),
 ('ColorBoxTransitionSpeed', '350'),
 ('ColorBoxOpacity', '.7'),
 ('EasingSetting', ''),
 ('WrapSetting', 'circular'),
 ('ColorBoxSlideshowSpeed', '3500'),
 ('eStoreLoadByCategorySettings', '')
) as s(name, value);
