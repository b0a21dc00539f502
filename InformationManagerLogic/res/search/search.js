// Site search. The export replaces the next line with the site's pages:
// var searchData = [ { "filename": "a/index.html", "title": "...", "text": "..." }, ... ];
//search data

(function () {
    var form = document.getElementById('search-form');
    var input = document.getElementById('search-input');
    var results = document.getElementById('search-results');
    if (!form || !input || !results || typeof searchData === 'undefined') {
        return;
    }

    // Page links are relative to the site root, where this script lies.
    var scripts = document.getElementsByTagName('script');
    var root = '';
    for (var i = 0; i < scripts.length; i++) {
        var src = scripts[i].getAttribute('src') || '';
        if (/(^|\/)search\.js$/.test(src)) {
            root = src.replace(/search\.js$/, '');
        }
    }

    function escapeHtml(s) {
        return String(s || '').replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;');
    }

    function snippet(text, word) {
        var pos = text.toLowerCase().indexOf(word);
        if (pos < 0) {
            return text.substr(0, 120) + (text.length > 120 ? '...' : '');
        }
        var start = Math.max(0, pos - 40);
        return (start > 0 ? '...' : '') + text.substr(start, 120) + (start + 120 < text.length ? '...' : '');
    }

    function search() {
        var words = input.value.toLowerCase().split(/\s+/).filter(function (w) { return w.length > 0; });
        if (words.length === 0) {
            results.className = '';
            results.innerHTML = '';
            return;
        }
        var hits = [];
        for (var i = 0; i < searchData.length; i++) {
            var item = searchData[i];
            var title = String(item.title || '');
            var text = String(item.text || '');
            var haystack = (title + ' ' + text).toLowerCase();
            var all = words.every(function (w) { return haystack.indexOf(w) >= 0; });
            if (all) {
                var inTitle = words.some(function (w) { return title.toLowerCase().indexOf(w) >= 0; });
                hits.push({ item: item, score: inTitle ? 0 : 1, snippet: snippet(text, words[0]) });
            }
        }
        hits.sort(function (a, b) { return a.score - b.score; });
        var html = '';
        for (var j = 0; j < hits.length; j++) {
            html += '<a href="' + escapeHtml(root + hits[j].item.filename) + '">' + escapeHtml(hits[j].item.title) + '</a>'
                + '<small>' + escapeHtml(hits[j].snippet) + '</small>';
        }
        results.innerHTML = hits.length > 0 ? html : '<small>0</small>';
        results.className = 'open';
    }

    input.addEventListener('input', search);
    form.addEventListener('submit', function (e) {
        e.preventDefault();
        search();
    });
})();
