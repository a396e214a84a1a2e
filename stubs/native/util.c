/* Stand-in for the game's native plugin "util": the LZW reader (zreader_*) the client uses to
 * decode what the game server sends, and the writer (zwriter_*) the stand-in server encodes with.
 *
 * The stream: codes of 9 up to `bits` bits, packed least significant bit first. 0-255 are bytes,
 * 256 (CLEAR) starts a fresh dictionary, 257 (EOB) ends a block and is followed by zero bits up to
 * the next byte, 258 and up are dictionary entries. The width of a code is that of 257 + the number
 * of codes since the last CLEAR, up to `bits`. The dictionary lasts across blocks; the writer sends
 * CLEAR when it is full. */
#include <stdlib.h>
#include <string.h>

#define CODE_CLEAR 256
#define CODE_EOB 257
#define CODE_FIRST 258

static int code_width(unsigned count, int bits)
{
    unsigned v = 257 + count;
    int w = 0;
    while (v) { w++; v >>= 1; }
    if (w < 9) w = 9;
    return w > bits ? bits : w;
}

typedef struct { unsigned char *data; unsigned len, cap; } buf_t;

static int buf_put(buf_t *b, const void *p, unsigned n)
{
    if (b->len + n > b->cap) {
        unsigned cap = b->cap ? b->cap : 256;
        while (cap < b->len + n) cap *= 2;
        unsigned char *d = realloc(b->data, cap);
        if (!d) return -1;
        b->data = d;
        b->cap = cap;
    }
    memcpy(b->data + b->len, p, n);
    b->len += n;
    return 0;
}

/* ---------------- reader ---------------- */

typedef struct {
    int bits;
    unsigned short *prefix;   /* entry -> code of its prefix */
    unsigned char *suffix;    /* entry -> its last byte */
    unsigned next, count;
    int prev;                 /* last code of this block, -1 at the start of a block */
    unsigned long bitbuf;
    int nbits;
    unsigned char *stack;
    buf_t out;                /* finished blocks, then the block being read */
    unsigned *ends;           /* end offset of each finished block */
    int eob_cnt, ends_cap;
} zreader;

zreader *zreader_create(void) { return calloc(1, sizeof(zreader)); }

void zreader_deinit(zreader *r)
{
    free(r->prefix); free(r->suffix); free(r->stack); free(r->out.data); free(r->ends);
    memset(r, 0, sizeof(*r));
}

void zreader_free(zreader *r) { if (r) { zreader_deinit(r); free(r); } }

static void reader_reset_dict(zreader *r) { r->next = CODE_FIRST; r->count = 0; r->prev = -1; }

void zreader_init(zreader *r, int bits)
{
    zreader_deinit(r);
    if (bits < 9) bits = 9;
    if (bits > 16) bits = 16;
    r->bits = bits;
    r->prefix = calloc(1u << bits, sizeof(unsigned short));
    r->suffix = calloc(1u << bits, 1);
    r->stack = malloc(1u << bits);
    reader_reset_dict(r);
}

/* Drops the finished blocks; the block being read stays. */
void zreader_clear(zreader *r)
{
    unsigned done = r->eob_cnt ? r->ends[r->eob_cnt - 1] : 0;
    if (done) memmove(r->out.data, r->out.data + done, r->out.len - done);
    r->out.len -= done;
    r->eob_cnt = 0;
}

void zreader_output(zreader *r, char c) { buf_put(&r->out, &c, 1); }

void zreader_eob(zreader *r)
{
    if (r->eob_cnt == r->ends_cap) {
        int cap = r->ends_cap ? r->ends_cap * 2 : 16;
        unsigned *e = realloc(r->ends, cap * sizeof(unsigned));
        if (!e) return;
        r->ends = e;
        r->ends_cap = cap;
    }
    r->ends[r->eob_cnt++] = r->out.len;
}

int zreader_eob_cnt(zreader *r) { return r->eob_cnt; }

void *zreader_eob_data(zreader *r, int index)
{
    if (index < 0 || index >= r->eob_cnt) return NULL;
    return r->out.data + (index ? r->ends[index - 1] : 0);
}

unsigned zreader_eob_length(zreader *r, int index)
{
    if (index < 0 || index >= r->eob_cnt) return 0;
    return r->ends[index] - (index ? r->ends[index - 1] : 0);
}

/* Writes the bytes of a code through zreader_output; returns its first byte. */
static int reader_emit(zreader *r, unsigned code)
{
    int n = 0;
    while (code >= CODE_FIRST) { r->stack[n++] = r->suffix[code]; code = r->prefix[code]; }
    r->stack[n++] = (unsigned char)code;
    int first = code;
    while (n) zreader_output(r, (char)r->stack[--n]);
    return first;
}

/* Decodes zlen bytes; a code cut by the end of the buffer waits for the next call. Returns the
 * number of finished blocks, or -1 when the stream holds a code that cannot be. */
int zreader_read(zreader *r, const unsigned char *zbuf, unsigned zlen)
{
    if (!r->prefix) return -1;
    for (unsigned i = 0; i < zlen || r->nbits >= code_width(r->count, r->bits);) {
        int w = code_width(r->count, r->bits);
        if (r->nbits < w) {
            r->bitbuf |= (unsigned long)zbuf[i++] << r->nbits;
            r->nbits += 8;
            continue;
        }
        unsigned code = r->bitbuf & ((1u << w) - 1);
        r->bitbuf >>= w;
        r->nbits -= w;
        if (code == CODE_CLEAR) { reader_reset_dict(r); continue; }
        r->count++;
        if (code == CODE_EOB) {
            zreader_eob(r);
            r->bitbuf >>= r->nbits % 8;
            r->nbits -= r->nbits % 8;
            r->prev = -1;
            continue;
        }
        if (code > r->next || (code == r->next && r->prev < 0)) return -1;
        if (r->prev >= 0) {
            int first;
            if (code == r->next) {   /* the entry being made: prev and prev's first byte */
                first = reader_emit(r, r->prev);
                zreader_output(r, (char)first);
            } else {
                first = reader_emit(r, code);
            }
            if (r->next < (1u << r->bits)) {
                r->prefix[r->next] = (unsigned short)r->prev;
                r->suffix[r->next] = (unsigned char)first;
                r->next++;
            }
        } else {
            reader_emit(r, code);
        }
        r->prev = code;
    }
    return r->eob_cnt;
}

/* ---------------- writer ---------------- */

typedef struct {
    int bits;
    int *child;               /* (code << 8 | byte) -> entry, -1 when none */
    unsigned next, count;
    unsigned long bitbuf;
    int nbits;
    buf_t out;
} zwriter;

zwriter *zwriter_create(void) { return calloc(1, sizeof(zwriter)); }

void zwriter_deinit(zwriter *w)
{
    free(w->child); free(w->out.data);
    memset(w, 0, sizeof(*w));
}

void zwriter_free(zwriter *w) { if (w) { zwriter_deinit(w); free(w); } }

static void writer_reset_dict(zwriter *w)
{
    memset(w->child, 0xff, ((size_t)1 << w->bits) * 256 * sizeof(int));
    w->next = CODE_FIRST;
    w->count = 0;
}

void zwriter_init(zwriter *w, int bits)
{
    zwriter_deinit(w);
    if (bits < 9) bits = 9;
    if (bits > 16) bits = 16;
    w->bits = bits;
    w->child = malloc(((size_t)1 << bits) * 256 * sizeof(int));
    writer_reset_dict(w);
}

/* The sink of the compressed bytes: appends them to the writer's output. */
unsigned zwriter_fwrite(zwriter *w, const void *ptr, unsigned sz, unsigned nmemb)
{
    return buf_put(&w->out, ptr, sz * nmemb) == 0 ? nmemb : 0;
}

static void writer_code(zwriter *w, unsigned code)
{
    int width = code_width(w->count, w->bits);
    w->bitbuf |= (unsigned long)code << w->nbits;
    w->nbits += width;
    while (w->nbits >= 8) {
        unsigned char c = (unsigned char)w->bitbuf;
        zwriter_fwrite(w, &c, 1, 1);
        w->bitbuf >>= 8;
        w->nbits -= 8;
    }
    if (code == CODE_CLEAR) writer_reset_dict(w);
    else w->count++;
}

/* Starts a fresh dictionary on both sides. */
void zwriter_fix_zip(zwriter *w) { if (w->child) writer_code(w, CODE_CLEAR); }

/* Encodes len bytes as one block; returns the length of the output so far, or -1. */
int zwriter_write(zwriter *w, const unsigned char *buf, unsigned len)
{
    if (!w->child) return -1;
    int cur = -1;
    for (unsigned i = 0; i < len; i++) {
        unsigned char c = buf[i];
        if (cur < 0) { cur = c; continue; }
        int *slot = &w->child[(size_t)cur << 8 | c];
        if (*slot >= 0) { cur = *slot; continue; }
        writer_code(w, cur);
        if (w->next < (1u << w->bits)) *slot = w->next++;
        else zwriter_fix_zip(w);
        cur = c;
    }
    if (cur >= 0) writer_code(w, cur);
    writer_code(w, CODE_EOB);
    if (w->nbits) {
        unsigned char c = (unsigned char)w->bitbuf;
        zwriter_fwrite(w, &c, 1, 1);
        w->bitbuf = 0;
        w->nbits = 0;
    }
    return (int)w->out.len;
}

/* Empties the output (the dictionary stays). */
void zwriter_clear(zwriter *w) { w->out.len = 0; }

/* For the stand-in server: the output written so far. */
void *zwriter_data(zwriter *w) { return w->out.data; }
