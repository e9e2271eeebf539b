<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" AutoEventWireup="false" Inherits="eStore.UI.ProductDetailPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<script type="text/javascript" src="/ClientScript/jcarousel/jquery.jcarousel.js"></script>
<script type="text/javascript">$(function () { $('.imagedetail').dialog({ autoOpen: false }); });</script>
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlProductDetails" runat="server" CssClass="estoredetail">
    <portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
    <portal:mojoPanel ID="MojoPanel1" runat="server">
        <asp:Literal ID="ltrNavi" runat="server" />
        <asp:Panel ID="pnlShowImage" runat="server" CssClass="image">
            <asp:Literal ID="litimage" runat="server" />
            <div class="share">
                <asp:Literal ID="ltrEmailToFriend" runat="server" />
                <portal:TweetThisLink ID="tweetThis1" runat="server" />
                <portal:FacebookShareButton ID="fbshare" runat="server" />
                <portal:GoogleBookmarkButton ID="googleBookmark" runat="server" />
            </div>
            <portal:mojoRating ID="Rating" runat="server" />
        </asp:Panel>
        <asp:Panel ID="pnlProductDialog" runat="server" CssClass="imagedetail">
            <asp:Image ID="imgProductDialog" runat="server" />
        </asp:Panel>
        <asp:Panel ID="pnlPropertyTopLeft" runat="server" CssClass="propertytopleft">
            <div class="settingrow">
                <mp:SiteLabel ID="slblName" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductNameLabel %>" />
                <asp:Label ID="lblName" runat="server" CssClass="productname" />
                <asp:HyperLink ID="hplEdit" runat="server" />
            </div>
            <div class="settingrow">
                <mp:SiteLabel ID="SiteLabel1" runat="server" CssClass="settinglabel" Visible="false" Text="<%$ Resources:eStoreResources, ProductCode %>" />
                <asp:Label ID="lblCode" runat="server" Visible="false" />
            </div>
        </asp:Panel>
        <asp:Panel ID="pnlPropertyTopRight" runat="server" CssClass="propertytopright">
            <div class="settingrow">
                <mp:SiteLabel ID="slblCategory" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductCategory %>" />
                <asp:Label ID="lblCategory" runat="server" />
            </div>
            <div class="settingrow">
                <mp:SiteLabel ID="slStatus" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductStatus %>" />
                <asp:Label ID="lblStatus" runat="server" />
            </div>
            <div class="settingrow">
                <mp:SiteLabel ID="slblPrice" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductPrice %>" />
                <asp:Literal ID="ltrPrice" runat="server" />
            </div>
            <asp:Panel ID="pnlPointSystem" runat="server" CssClass="pointsystem">
                <div class="settingrow"><asp:Literal ID="ltrCurrentPoint" runat="server" /></div>
                <asp:Panel ID="pnlUserPoint" runat="server" CssClass="settingrow"><asp:Literal ID="ltrUserPoint" runat="server" /></asp:Panel>
                <asp:Panel ID="pnlUserRank" runat="server" CssClass="settingrow"><asp:Literal ID="ltrUserRank" runat="server" /></asp:Panel>
                <asp:Panel ID="pnlUserDiscount" runat="server" CssClass="settingrow"><asp:Literal ID="ltrUserDiscount" runat="server" /></asp:Panel>
            </asp:Panel>
            <div class="settingrow">
                <asp:HyperLink ID="lnkAddToCart" runat="server" CssClass="addtocart" />
                <portal:mojoGCheckoutButton ID="btnGoogleCheckout" runat="server" Visible="false" />
            </div>
        </asp:Panel>
        <div id="divProductDescription" runat="server" class="productdescription">
            <asp:Literal ID="litdespro" runat="server" />
        </div>
        <fieldset id="fieldMoreInfo" runat="server" class="description">
            <ul class="tabs">
                <li id="liDetail" runat="server"><asp:Literal ID="litMoreDetail" runat="server" /></li>
                <li id="liInfo" runat="server"><asp:Literal ID="litInfo" runat="server" /></li>
                <li id="liImages" runat="server"><asp:Literal ID="litImages" runat="server" /></li>
            </ul>
            <div class="tabcontent">
                <div id="tabDetail" runat="server">
                    <asp:Panel ID="pnlPropertyCenter" runat="server" CssClass="propertycenter">
                        <asp:Table ID="tblProperty" runat="server" CssClass="property" />
                    </asp:Panel>
                </div>
                <div id="tabInfo" runat="server">
                    <asp:Literal ID="ltrProductBasicInfo" runat="server" />
                </div>
                <div id="tabImages" runat="server">
                    <asp:Panel ID="pnlImgWrapper" runat="server" CssClass="imgWrapper" />
                    <portal:Carousel ID="carousel" runat="server" CssClass="mainscroll">
                        <ul id="uljcarousel" runat="server">
                            <asp:Repeater ID="rptGallery" runat="server">
                                <ItemTemplate><li><%# GetThumnailImageLink(Eval("Guid").ToString(), (string)Eval("ImageUrl")) %></li></ItemTemplate>
                            </asp:Repeater>
                        </ul>
                    </portal:Carousel>
                </div>
            </div>
        </fieldset>
        <asp:Panel ID="pnlPropertyBottom" runat="server" CssClass="propertybottom" />
        <asp:Panel ID="pnlOthers" runat="server" CssClass="others">
            <asp:Panel ID="pnlSimilarOthers" runat="server" CssClass="similarothers">
                <asp:UpdatePanel ID="updatePanel" runat="server">
                <ContentTemplate>
                    <h3><asp:Label ID="lblSimilarOthers" runat="server" /></h3>
                    <ul>
                    <asp:Repeater ID="rptSimilarOthers" runat="server">
                        <ItemTemplate><li><a href='<%# FormatProductUrl((string)Eval("Url")) %>'><%# Server.HtmlEncode((string)Eval("Name")) %></a></li></ItemTemplate>
                    </asp:Repeater>
                    </ul>
                    <asp:Panel ID="pnlSimilarPager" runat="server" CssClass="pager">
                        <mp:CutePager ID="cpSimilar" runat="server" />
                    </asp:Panel>
                </ContentTemplate>
                </asp:UpdatePanel>
            </asp:Panel>
            <asp:Panel ID="pnlProductOthers" runat="server" CssClass="productothers">
                <asp:UpdatePanel ID="updatePane2" runat="server">
                <ContentTemplate>
                    <h3><asp:Label ID="lblProductOthers" runat="server" /></h3>
                    <ul><asp:Literal ID="itemtab" runat="server" /></ul>
                </ContentTemplate>
                </asp:UpdatePanel>
            </asp:Panel>
        </asp:Panel>
    </portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
