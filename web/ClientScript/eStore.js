/* eStore: the shop's own client script. The AJAX product list, its breadcrumb and the filter box are
   filled from the web service /eStore.asmx (JSON); a list keeps its values as attributes of the
   .hiddenvalue element beside its panel. */
(function ($) {
    $.fn.outerHTML = function () {
        return this.length ? $('<div/>').append(this.eq(0).clone()).html() : '';
    };
})(jQuery);

function eStoreCall(method, data, done) {
    $.ajax({
        type: 'POST', url: '/eStore.asmx/' + method, data: JSON.stringify(data),
        contentType: 'application/json; charset=utf-8', dataType: 'json',
        success: function (r) { done($.parseJSON(r.d)); }
    });
}

function eStoreInt(value) {
    return parseInt(value, 10) || 0;
}

function eStoreAjaxStart(id) {
    $(document).ajaxStart(function () { $('#' + id).addClass('estoreloading'); });
}

function eStoreAjaxStop(id) {
    $(document).ajaxStop(function () { $('#' + id).removeClass('estoreloading'); });
}

function PopulateProductList(storeGuid, categoryId, pageId, moduleId, pageNumber, pageSize, sortValue, strArrProperty, panelId, isSpecial, isDonation) {
    var panel = $('#' + panelId), hiddenField = panel.siblings('.hiddenvalue');
    sortValue = sortValue || '';
    strArrProperty = strArrProperty || '';
    hiddenField.attr({
        storeguid: storeGuid, categoryid: categoryId, pageid: pageId, moduleid: moduleId, pagenumber: pageNumber,
        pagesize: pageSize, sortvalue: sortValue, strarrproperty: strArrProperty, panelid: panelId,
        isspecial: isSpecial, isdonation: isDonation
    });
    pageNumber = eStoreInt(pageNumber);
    pageSize = eStoreInt(pageSize);
    eStoreCall('GeteStoreProduct', {
        storeGuid: storeGuid, categoryId: eStoreInt(categoryId), pageId: eStoreInt(pageId), moduleId: eStoreInt(moduleId),
        pageNumber: pageNumber, pageSize: pageSize, sortValue: sortValue, strArrProperty: strArrProperty,
        isSpecial: /^true$/i.test(isSpecial), isDonation: /^true$/i.test(isDonation)
    }, function (data) {
        var total = eStoreInt(data.Text);
        panel.find('.items').html(data.HTML);
        panel.find('.itemscount .value').text(total);
        panel.find('.noproduct').toggleClass('hideme', total > 0);
        panel.find('.pager').toggle(total > pageSize).pagination(total, {
            items_per_page: pageSize, current_page: pageNumber - 1,
            callback: function (pageIndex) {
                hiddenField.attr('pagenumber', pageIndex + 1);
                PopulateProductListFromHiddenField(hiddenField);
                return false;
            }
        });
        eStoreBindFilter(hiddenField);
    });
}

function PopulateProductListFromHiddenField(hiddenField) {
    var h = $(hiddenField);
    PopulateProductList(h.attr('storeguid'), h.attr('categoryid'), h.attr('pageid'), h.attr('moduleid'), h.attr('pagenumber'),
        h.attr('pagesize'), h.attr('sortvalue'), h.attr('strarrproperty'), h.attr('panelid'), h.attr('isspecial'), h.attr('isdonation'));
}

function BindBreadcrumb(pageId, moduleId, categoryId, categoryName, strArrProperty, panelId) {
    eStoreCall('BindBreadcrumb', {
        pageId: eStoreInt(pageId), moduleId: eStoreInt(moduleId), categoryId: eStoreInt(categoryId), strArrProperty: strArrProperty || ''
    }, function (data) { $('#' + panelId + ' .breadcrumbs').html(data.HTML); });
}

function BindBreadcrumbFromHiddenField(hiddenField) {
    var h = $(hiddenField);
    BindBreadcrumb(h.attr('pageid'), h.attr('moduleid'), h.attr('categoryid'), '', h.attr('strarrproperty'), h.attr('panelid'));
}

/* The filter box of the list's store module, when the page has one: the property values of the listed products. */
function eStoreBindFilter(hiddenField) {
    var h = $(hiddenField), box = $('.hiddenfiltervalue[mid="' + h.attr('moduleid') + '"]').siblings('.filterproperty');
    if (box.length == 0) { return; }
    eStoreCall('BindFilterCategory', {
        storeGuid: h.attr('storeguid'), pageId: eStoreInt(h.attr('pageid')), moduleId: eStoreInt(h.attr('moduleid')),
        categoryId: eStoreInt(h.attr('categoryid')), strArrProperty: h.attr('strarrproperty')
    }, function (data) { box.html(data.HTML); });
}

/* The category tabs of the tab carousel: shows carousel i and marks its tab. */
function ShowTab(i) {
    $('.mainscrolltab').hide();
    $('.mainscrolltab' + i).show();
    $('.litab').removeClass('selected');
    $('.litab' + i).addClass('selected');
}
