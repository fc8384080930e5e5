/*
 * Stand-in for pstsdkdll.dll, the outside native library that PstProcess reads archives with.
 * It is not that library: it holds only the five functions that PstProcess declares, written from
 * those calls, and hands the reading on to Debian's libpst. Each call leaves a UTF-8 XML string
 * (or a plain-text body) that stays valid until the next call on the same handle.
 * Built by stubs/Stubs.csproj into libpstsdkdll.so; Mono finds it for "pstsdkdll.dll".
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <libpst/libpst.h>
#include <libpst/timeconv.h>

#define MAX_HANDLES 64

typedef struct {
    pst_file pf;
    char *buf;
    size_t len, cap;
} archive;

static archive *archives[MAX_HANDLES];

static archive *get_archive(uint32_t h)
{
    return (h > 0 && h <= MAX_HANDLES) ? archives[h - 1] : NULL;
}

static void put_n(archive *a, const char *s, size_t n)
{
    if (a->len + n + 1 > a->cap) {
        a->cap = (a->len + n + 1) * 2;
        a->buf = realloc(a->buf, a->cap);
    }
    memcpy(a->buf + a->len, s, n);
    a->len += n;
    a->buf[a->len] = '\0';
}

static void put(archive *a, const char *s)
{
    put_n(a, s, strlen(s));
}

static void putf(archive *a, const char *fmt, ...)
{
    char tmp[256];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(tmp, sizeof tmp, fmt, ap);
    va_end(ap);
    put(a, tmp);
}

/* XML text: the five entities escaped, control characters that XML forbids left out. */
static void put_escaped(archive *a, const char *s)
{
    for (; *s; s++) {
        unsigned char c = (unsigned char)*s;
        switch (c) {
        case '&': put(a, "&amp;"); break;
        case '<': put(a, "&lt;"); break;
        case '>': put(a, "&gt;"); break;
        case '"': put(a, "&quot;"); break;
        case '\'': put(a, "&apos;"); break;
        default:
            if (c >= 0x20 || c == '\t' || c == '\n' || c == '\r')
                put_n(a, s, 1);
        }
    }
}

static const char *utf8(pst_item *item, pst_string *s)
{
    if (!s->str)
        return NULL;
    pst_convert_utf8(item, s);
    return s->str;
}

/* <TAG>text</TAG>, only when libpst has a value for it. */
static void put_element(archive *a, const char *tag, pst_item *item, pst_string *s)
{
    const char *text = utf8(item, s);
    if (!text)
        return;
    putf(a, "<%s>", tag);
    put_escaped(a, text);
    putf(a, "</%s>", tag);
}

static void put_time(archive *a, const char *fmt, FILETIME *ft)
{
    if (ft)
        putf(a, fmt, (long long)pst_fileTimeToUnixTime(ft));
}

static void reset(archive *a)
{
    a->len = 0;
    put(a, "");
}

static pst_desc_tree *find_node(archive *a, uint64_t nid)
{
    pst_desc_tree *d;
    for (d = a->pf.d_head; d; d = pst_getNextDptr(d))
        if (d->d_id == nid)
            return d;
    return NULL;
}

uint32_t open_pst(const uint16_t *fn)
{
    char name[4096];
    size_t n = 0;
    uint32_t h;
    archive *a;

    /* UTF-16LE file name to UTF-8 */
    for (; *fn && n + 4 < sizeof name; fn++) {
        uint32_t c = *fn;
        if (c >= 0xD800 && c < 0xDC00 && fn[1] >= 0xDC00 && fn[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (fn[1] - 0xDC00);
            fn++;
        }
        if (c < 0x80) {
            name[n++] = (char)c;
        } else if (c < 0x800) {
            name[n++] = (char)(0xC0 | (c >> 6));
            name[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            name[n++] = (char)(0xE0 | (c >> 12));
            name[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            name[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            name[n++] = (char)(0xF0 | (c >> 18));
            name[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            name[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            name[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    name[n] = '\0';

    for (h = 1; h <= MAX_HANDLES && archives[h - 1]; h++)
        ;
    if (h > MAX_HANDLES)
        return 0;
    a = calloc(1, sizeof *a);
    if (pst_open(&a->pf, name, NULL) != 0) {
        free(a);
        return 0;
    }
    if (pst_load_index(&a->pf) != 0 || !a->pf.d_head) {
        pst_close(&a->pf);
        free(a);
        return 0;
    }
    pst_load_extended_attributes(&a->pf);
    archives[h - 1] = a;
    return h;
}

void close_pst(uint32_t h)
{
    archive *a = get_archive(h);
    if (!a)
        return;
    pst_close(&a->pf);
    free(a->buf);
    free(a);
    archives[h - 1] = NULL;
}

static void put_folders(archive *a, pst_desc_tree *d)
{
    for (; d; d = d->next) {
        pst_item *item = pst_parse_item(&a->pf, d, NULL);
        if (item && item->folder) {
            put(a, "<FOLDER name=\"");
            if (utf8(item, &item->file_as))
                put_escaped(a, item->file_as.str);
            putf(a, "\" id=\"%llu\" mail=\"%d\">", (unsigned long long)d->d_id,
                 (int)item->folder->item_count);
            if (item->ascii_type) {
                put(a, "<CONTAINERCLASS>");
                put_escaped(a, item->ascii_type);
                put(a, "</CONTAINERCLASS>");
            }
            put_folders(a, d->child);
            put(a, "</FOLDER>");
        }
        pst_freeItem(item);
    }
}

uint32_t get_pst_folders(uint32_t h, char **result)
{
    static char empty[] = "";
    archive *a = get_archive(h);
    pst_item *root;
    pst_desc_tree *top;

    *result = empty;
    if (!a)
        return 0;
    reset(a);
    *result = a->buf;
    root = pst_parse_item(&a->pf, a->pf.d_head, NULL);
    if (!root || !root->message_store) {
        pst_freeItem(root);
        return 0;
    }
    top = pst_getTopOfFolders(&a->pf, root);
    put(a, "<PST name=\"");
    if (utf8(root, &root->file_as))
        put_escaped(a, root->file_as.str);
    put(a, "\">");
    if (top)
        put_folders(a, top->child);
    put(a, "</PST>");
    pst_freeItem(root);
    *result = a->buf;
    return 1;
}

static void put_contact(archive *a, pst_item *item)
{
    pst_item_contact *c = item->contact;
    put(a, "<CONTACTDETAIL><NAME>");
    put_element(a, "FAMILY", item, &c->surname);
    put_element(a, "GIVEN", item, &c->first_name);
    put_element(a, "TITLE", item, &c->fullname);
    put(a, "</NAME><WORK>");
    put_element(a, "COMPANY", item, &c->company_name);
    put_element(a, "PHONE", item, &c->business_phone);
    put_element(a, "FAX", item, &c->business_fax);
    put(a, "</WORK><HOME>");
    put_element(a, "PHONE", item, &c->home_phone);
    put_element(a, "MOBILE", item, &c->mobile_phone);
    put_element(a, "STREET", item, &c->home_street);
    put_element(a, "CITY", item, &c->home_city);
    put_element(a, "STATE", item, &c->home_state);
    put_element(a, "COUNTRY", item, &c->home_country);
    put_element(a, "POSTAL", item, &c->home_postal_code);
    put_element(a, "POBOX", item, &c->home_po_box);
    put(a, "</HOME></CONTACTDETAIL>");
}

/* The named properties' lids are those of MS-OXPROPS. */
static void put_appointment(archive *a, pst_item *item)
{
    pst_item_appointment *ap = item->appointment;
    put(a, "<APPOINTMENTDETAIL><PROPERTY>");
    put_time(a, "<VALUE lid=\"0x820d\">%lld</VALUE>", ap->start);
    put_time(a, "<VALUE lid=\"0x820e\">%lld</VALUE>", ap->end);
    if (ap->all_day)
        put(a, "<VALUE lid=\"0x8215\">1</VALUE>");
    if (utf8(item, &ap->location)) {
        put(a, "<VALUE lid=\"0x8208\">");
        put_escaped(a, ap->location.str);
        put(a, "</VALUE>");
    }
    put(a, "</PROPERTY></APPOINTMENTDETAIL>");
}

static void put_message(archive *a, pst_desc_tree *d, pst_item *item)
{
    pst_item_email *e = item->email;
    pst_item_attach *at;
    int attachments = 0;

    putf(a, "<MESSAGE id=\"%llu\">", (unsigned long long)d->d_id);
    put_element(a, "SUBJECT", item, &item->subject);
    if (e) {
        put_time(a, "<DATE>%lld</DATE>", e->arrival_date ? e->arrival_date : e->sent_date);
        put(a, "<SENDER>");
        put_element(a, "NAME", item, &e->outlook_sender_name);
        put_element(a, "EMAIL", item, &e->sender_address);
        put(a, "</SENDER><RECIPIENT>");
        put_element(a, "NAME", item, &e->sentto_address);
        put_element(a, "EMAIL", item, &e->outlook_recipient);
        put(a, "</RECIPIENT>");
    }
    for (at = item->attach; at; at = at->next)
        attachments++;
    if (attachments)
        putf(a, "<ATTACHIMENT count=\"%d\"/>", attachments);
    put_element(a, "BODY", item, &item->body);
    if (item->contact)
        put_contact(a, item);
    if (item->appointment)
        put_appointment(a, item);
    put(a, "</MESSAGE>");
}

uint32_t get_pst_messages(uint32_t h, char **result, uint64_t nid)
{
    static char empty[] = "";
    archive *a = get_archive(h);
    pst_desc_tree *folder, *d;
    pst_item *item;

    *result = empty;
    if (!a || !(folder = find_node(a, nid)))
        return 0;
    reset(a);
    *result = a->buf;
    item = pst_parse_item(&a->pf, folder, NULL);
    if (!item || !item->folder) {
        pst_freeItem(item);
        return 0;
    }
    put(a, "<FOLDER name=\"");
    if (utf8(item, &item->file_as))
        put_escaped(a, item->file_as.str);
    put(a, "\">");
    pst_freeItem(item);
    for (d = folder->child; d; d = d->next) {
        item = pst_parse_item(&a->pf, d, NULL);
        if (item && !item->folder)
            put_message(a, d, item);
        pst_freeItem(item);
    }
    put(a, "</FOLDER>");
    *result = a->buf;
    return 1;
}

uint32_t get_body(uint32_t h, char **result, uint64_t nid)
{
    static char empty[] = "";
    archive *a = get_archive(h);
    pst_desc_tree *d;
    pst_item *item;

    *result = empty;
    if (!a || !(d = find_node(a, nid)))
        return 0;
    reset(a);
    item = pst_parse_item(&a->pf, d, NULL);
    if (item && utf8(item, &item->body))
        put(a, item->body.str);
    pst_freeItem(item);
    *result = a->buf;
    return 1;
}
