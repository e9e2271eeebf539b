/* Host stand-in: the host's jQuery pagination plugin. $(el).pagination(total, options) draws the page links
   of total items into el and calls options.callback(pageIndex, el) on a click; a callback that returns false
   keeps the link from being followed. The current page is a span "current", prev/next at the ends too. */
(function ($) {
    $.fn.pagination = function (maxentries, opts) {
        opts = $.extend({
            items_per_page: 10, num_display_entries: 10, current_page: 0, num_edge_entries: 0,
            link_to: '#', prev_text: 'Prev', next_text: 'Next', ellipse_text: '...',
            callback: function () { return false; }
        }, opts);
        return this.each(function () {
            var panel = $(this), current = opts.current_page,
                pages = Math.max(1, Math.ceil(maxentries / opts.items_per_page));
            function link(page, text, cls) {
                if (page < 0 || page >= pages || page === current) {
                    return $('<span/>').addClass(cls ? 'current ' + cls : 'current').text(text);
                }
                return $('<a/>').attr('href', opts.link_to.replace(/__id__/, page + 1)).addClass(cls || '').text(text)
                    .click(function () {
                        current = page;
                        draw();
                        return opts.callback(page, panel);
                    });
            }
            function ellipse() {
                if (opts.ellipse_text) { panel.append($('<span/>').text(opts.ellipse_text)); }
            }
            function draw() {
                var start = Math.max(0, Math.min(current - Math.floor(opts.num_display_entries / 2), pages - opts.num_display_entries)),
                    end = Math.min(pages, start + opts.num_display_entries), i;
                panel.empty();
                if (opts.prev_text) { panel.append(link(current - 1, opts.prev_text, 'prev')); }
                for (i = 0; i < Math.min(opts.num_edge_entries, start); i++) { panel.append(link(i, i + 1)); }
                if (opts.num_edge_entries < start) { ellipse(); }
                for (i = start; i < end; i++) { panel.append(link(i, i + 1)); }
                if (end < pages - opts.num_edge_entries) { ellipse(); }
                for (i = Math.max(end, pages - opts.num_edge_entries); i < pages; i++) { panel.append(link(i, i + 1)); }
                if (opts.next_text) { panel.append(link(current + 1, opts.next_text, 'next')); }
            }
            draw();
        });
    };
})(jQuery);
