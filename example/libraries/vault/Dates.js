// Date helpers, kept in the library vault: check out before editing.
function isoDate(date)
{
    return date.getFullYear() + "-" + (date.getMonth() + 1) + "-" + date.getDate();
}

function addDays(date, days)
{
    return new Date(date.getTime() + days * 86400000);
}
