// Text helpers shared by the document's scripts.
function padLeft(text, length, fill)
{
    text = String(text);
    while (text.length < length)
    {
        text = fill + text;
    }
    return text;
}

function titleCase(text)
{
    return text.replace(/\b\w/g, function (c) { return c.toUpperCase(); });
}
