/* Stand-in for libcogeopro, the native geodesy library behind src/ReportsDLL/libcogeopro.cs.
 * Only the functions that report calls. It reads the TRANSFORM_LIST XML that CoordSysBasic.cs and
 * CSDefXML.cs hold and hands the geodesy to PROJ (proj.h pipelines, geodesic.h).
 * The source of every list is WGS84 (ITRF2008) geodetic: latitude and longitude in radians, height. */
#define _GNU_SOURCE
#include <ctype.h>
#include <locale.h>
#include <math.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <proj.h>
#include <geodesic.h>

#define WGS84_A 6378137.0
#define WGS84_F 0.00335281066474748
#define GRS80_F 0.00335281068118232
#define RAD2DEG (180.0 / M_PI)
#define RAD2SEC (180.0 / M_PI * 3600.0)

/* ---------- XML: elements with their attributes and children ---------- */
typedef struct xnode {
    char *name;
    int nattr, nchild;
    char **keys, **vals;
    struct xnode **child;
} xnode;

static void xfree(xnode *n)
{
    if (!n)
        return;
    for (int i = 0; i < n->nattr; i++) {
        free(n->keys[i]);
        free(n->vals[i]);
    }
    for (int i = 0; i < n->nchild; i++)
        xfree(n->child[i]);
    free(n->keys);
    free(n->vals);
    free(n->child);
    free(n->name);
    free(n);
}

static const char *skip_ws(const char *p)
{
    while (*p && isspace((unsigned char)*p))
        p++;
    return p;
}

/* The element that starts at *pp (on its '<'); NULL where the text is not well formed */
static xnode *xparse(const char **pp)
{
    const char *p = *pp + 1, *s = p;
    xnode *n = calloc(1, sizeof *n);
    while (*p && !isspace((unsigned char)*p) && *p != '>' && *p != '/')
        p++;
    n->name = strndup(s, p - s);
    for (;;) {
        p = skip_ws(p);
        if (*p == '/' && p[1] == '>') {
            *pp = p + 2;
            return n;
        }
        if (*p == '>') {
            p++;
            break;
        }
        s = p;
        while (*p && *p != '=' && !isspace((unsigned char)*p))
            p++;
        const char *e = p;
        p = skip_ws(p);
        if (*p != '=')
            goto bad;
        p = skip_ws(p + 1);
        char q = *p;
        if (q != '"' && q != '\'')
            goto bad;
        const char *v = ++p;
        while (*p && *p != q)
            p++;
        if (!*p)
            goto bad;
        n->keys = realloc(n->keys, (n->nattr + 1) * sizeof(char *));
        n->vals = realloc(n->vals, (n->nattr + 1) * sizeof(char *));
        n->keys[n->nattr] = strndup(s, e - s);
        n->vals[n->nattr++] = strndup(v, p - v);
        p++;
    }
    for (;;) {
        p = strchr(p, '<');
        if (!p)
            goto bad;
        if (p[1] == '/' || p[1] == '?' || p[1] == '!') {
            int end = p[1] == '/';
            p = strchr(p, '>');
            if (!p)
                goto bad;
            p++;
            if (end) {
                *pp = p;
                return n;
            }
            continue;
        }
        xnode *c = xparse(&p);
        if (!c)
            goto bad;
        n->child = realloc(n->child, (n->nchild + 1) * sizeof(xnode *));
        n->child[n->nchild++] = c;
    }
bad:
    xfree(n);
    return NULL;
}

static xnode *xparse_doc(const char *xml)
{
    const char *p = xml;
    while (p && (p = strchr(p, '<')) && (p[1] == '?' || p[1] == '!'))
        p = strchr(p, '>');
    return p ? xparse(&p) : NULL;
}

static const char *xattr(const xnode *n, const char *key)
{
    for (int i = 0; i < n->nattr; i++)
        if (strcmp(n->keys[i], key) == 0)
            return n->vals[i];
    return NULL;
}

/* 1 where the attribute is there and holds a number */
static int xnum(const xnode *n, const char *key, double *v)
{
    const char *s = xattr(n, key);
    char *end;
    if (!s || !*s)
        return 0;
    *v = strtod(s, &end);
    return end != s;
}

static double xnum_or(const xnode *n, const char *key, double def)
{
    double v;
    return xnum(n, key, &v) ? v : def;
}

/* The TRANSFORM that the list selects, else its first */
static xnode *selected_transform(const xnode *list)
{
    xnode *first = NULL;
    for (int i = 0; i < list->nchild; i++) {
        xnode *c = list->child[i];
        if (strcmp(c->name, "TRANSFORM") != 0)
            continue;
        const char *sel = xattr(c, "selected");
        if (sel && strcmp(sel, "true") == 0)
            return c;
        if (!first)
            first = c;
    }
    return first;
}

/* The lists and the pipelines are written in the C locale, whatever the program's */
static locale_t c_locale(void)
{
    static locale_t loc;
    if (!loc)
        loc = newlocale(LC_ALL_MASK, "C", (locale_t)0);
    return loc;
}

/* ---------- a growing string ---------- */
typedef struct {
    char *s;
    size_t len;
} sbuf;

static void sb_add(sbuf *b, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    int n = vsnprintf(NULL, 0, fmt, ap);
    va_end(ap);
    b->s = realloc(b->s, b->len + n + 1);
    va_start(ap, fmt);
    vsnprintf(b->s + b->len, n + 1, fmt, ap);
    va_end(ap);
    b->len += n;
}

/* ---------- TRANSFORM_LIST models as PROJ pipeline steps ---------- */
static void add_cart(sbuf *b, int inv, double a, double f)
{
    sb_add(b, " +step%s +proj=cart +a=%.17g +rf=%.17g", inv ? " +inv" : "", a, 1.0 / f);
}

/* Geodetic in on one ellipsoid and out on the other, where the model names both and runs outside ECEF */
static int geodetic_ends(const xnode *m, int ecef, double *a_in, double *f_in, double *a_out, double *f_out, int forward)
{
    double as, fs, at, ft;
    if (ecef || !xnum(m, "PAR_SEMI_MAJOR_AXIS_SOURCE", &as) || !xnum(m, "PAR_FLATTENING_SOURCE", &fs))
        return 0;
    at = xnum_or(m, "PAR_SEMI_MAJOR_AXIS_TARGET", as);
    ft = xnum_or(m, "PAR_FLATTENING_TARGET", fs);
    *a_in = forward ? as : at;
    *f_in = forward ? fs : ft;
    *a_out = forward ? at : as;
    *f_out = forward ? ft : fs;
    return 1;
}

static void add_helmert(sbuf *b, const xnode *m, int ecef, int forward, const char *params)
{
    double ai, fi, ao, fo;
    int geo = geodetic_ends(m, ecef, &ai, &fi, &ao, &fo, forward);
    if (geo)
        add_cart(b, 0, ai, fi);
    sb_add(b, " +step%s +proj=helmert %s", forward ? "" : " +inv", params);
    if (geo)
        add_cart(b, 1, ao, fo);
}

/* Position vector 7 parameters, each with its rate per year and its epoch, brought to one epoch */
static void position_vector_params(const xnode *m, sbuf *p)
{
    static const char *names[] = { "X_AXIS_TRANSLATION", "Y_AXIS_TRANSLATION", "Z_AXIS_TRANSLATION",
        "X_AXIS_ROTATION", "Y_AXIS_ROTATION", "Z_AXIS_ROTATION", "SCALE_DIFFERENCE" };
    static const char *proj[] = { "x", "y", "z", "rx", "ry", "rz", "s" };
    static const double unit[] = { 1, 1, 1, RAD2SEC, RAD2SEC, RAD2SEC, 1e6 };
    char key[64];
    double epoch = 0;
    for (int i = 0; i < 7 && epoch == 0; i++) {
        snprintf(key, sizeof key, "PAR_%s_EPOCH", names[i]);
        epoch = xnum_or(m, key, 0);
    }
    sb_add(p, "+convention=position_vector +t_epoch=%.17g", epoch);
    for (int i = 0; i < 7; i++) {
        snprintf(key, sizeof key, "PAR_%s", names[i]);
        double v = xnum_or(m, key, 0);
        snprintf(key, sizeof key, "PAR_%s_RATE", names[i]);
        double rate = xnum_or(m, key, 0);
        snprintf(key, sizeof key, "PAR_%s_EPOCH", names[i]);
        v += rate * (epoch - xnum_or(m, key, epoch));
        sb_add(p, " +%s=%.17g +d%s=%.17g", proj[i], v * unit[i], proj[i], rate * unit[i]);
    }
}

/* EPSG 7807: ITRF2008 to NAD83(2011), time-dependent coordinate frame rotation */
static const char *ITRF2008_TO_NAD83_2011 =
    "+convention=coordinate_frame +t_epoch=1997.0 +x=0.99343 +y=-1.90331 +z=-0.52655"
    " +rx=0.02591467 +ry=0.00942645 +rz=0.01159935 +s=0.00171504"
    " +dx=0.00079 +dy=-0.00060 +dz=-0.00134 +drx=0.00006667 +dry=-0.00075744 +drz=-0.00005133 +ds=-0.00010201";

static int add_model(sbuf *b, const xnode *m, int forward, int ecef);

/* The children of a TRANSFORM run from its geodetic source, those of a JOINT_ADAPTER in ECEF; backwards in reverse order */
static int add_children(sbuf *b, const xnode *m, int forward, int ecef)
{
    for (int i = 0; i < m->nchild; i++) {
        const xnode *c = m->child[forward ? i : m->nchild - 1 - i];
        const char *fw = xattr(c, "forward");
        int cf = !(fw && strcmp(fw, "false") == 0);
        if (!add_model(b, c, forward ? cf : !cf, ecef))
            return 0;
    }
    return 1;
}

/* One model of a TRANSFORM; 0 where it can't be run */
static int add_model(sbuf *b, const xnode *m, int forward, int ecef)
{
    const char *n = m->name;
    double a = xnum_or(m, "PAR_SEMI_MAJOR_AXIS", WGS84_A), f = xnum_or(m, "PAR_FLATTENING", WGS84_F);
    if (strcmp(n, "MDL_IDENTICAL") == 0)
        return 1;
    if (strcmp(n, "MDL_GEODETIC") == 0) {
        add_cart(b, forward, a, f);
        return 1;
    }
    if (strcmp(n, "MPR_MERCATOR_1SP") == 0 || strcmp(n, "MPR_TRANSVERSE_MERCATOR") == 0) {
        sb_add(b, " +step%s +proj=%s +a=%.17g +rf=%.17g +lat_0=%.17g +lon_0=%.17g +k_0=%.17g +x_0=%.17g +y_0=%.17g",
            forward ? "" : " +inv", n[4] == 'M' ? "merc" : "tmerc", a, 1.0 / f,
            xnum_or(m, "PAR_LATITUDE_OF_NATURAL_ORIGIN", 0) * RAD2DEG, xnum_or(m, "PAR_LONGITUDE_OF_NATURAL_ORIGIN", 0) * RAD2DEG,
            xnum_or(m, "PAR_SCALE_FACTOR_AT_NATURAL_ORIGIN", 1), xnum_or(m, "PAR_FALSE_EASTING", 0), xnum_or(m, "PAR_FALSE_NORTHING", 0));
        return 1;
    }
    if (strcmp(n, "MDL_POSITION_VECTOR_7_PARAM_TRANSFORMATION") == 0) {
        sbuf p = { 0 };
        position_vector_params(m, &p);
        add_helmert(b, m, ecef, forward, p.s);
        free(p.s);
        return 1;
    }
    if (strcmp(n, "MDL_HTDP") == 0) {
        double src = xnum_or(m, "PAR_REFERENCE_FRAME_SOURCE", -1), tgt = xnum_or(m, "PAR_REFERENCE_FRAME_TARGET", -2);
        if (src == tgt)
            return 1;
        if (src == 15 && tgt == 1)
            add_helmert(b, m, ecef, forward, ITRF2008_TO_NAD83_2011);
        else if (src == 1 && tgt == 15)
            add_helmert(b, m, ecef, !forward, ITRF2008_TO_NAD83_2011);
        else
            return 0;
        return 1;
    }
    if (strcmp(n, "JOINT_ADAPTER") == 0)
        return add_children(b, m, forward, 1);
    return 0;
}

/* ---------- the library's functions ---------- */
typedef struct {
    char *path;
    PJ_CONTEXT *ctx;
    char *list;
} pro_geo_trans;

typedef struct {
    PJ *pj;
    char kind; /* 'G' geodetic, 'E' ECEF, 'P' grid */
} pro_geo_trans_base;

typedef struct {
    double a, f;
} pro_ellipsoid;

typedef struct {
    pro_ellipsoid target;
} pro_geo_datum_info;

void *pro_geo_trans_init(const char *path)
{
    pro_geo_trans *t = calloc(1, sizeof *t);
    t->path = strdup(path ? path : "");
    t->ctx = proj_context_create();
    proj_log_level(t->ctx, PJ_LOG_NONE);
    return t;
}

void pro_geo_trans_free(void *pgt)
{
    pro_geo_trans *t = pgt;
    if (!t)
        return;
    proj_context_destroy(t->ctx);
    free(t->path);
    free(t->list);
    free(t);
}

void *pro_geo_trans_base_init(void *pgt, const char *xml)
{
    pro_geo_trans *t = pgt;
    pro_geo_trans_base *base = NULL;
    locale_t old = uselocale(c_locale());
    xnode *list = xparse_doc(xml ? xml : "");
    xnode *tr = list ? selected_transform(list) : NULL;
    const char *id = list ? xattr(list, "TARGET_COORDINATE_SYSTEM_ID") : NULL;
    sbuf b = { 0 };
    sb_add(&b, "+proj=pipeline");
    if (t && tr && id && strlen(id) >= 4 && strchr("GEP", id[2]) && add_children(&b, tr, 1, 0)) {
        PJ *pj = proj_create(t->ctx, strstr(b.s, "+step") ? b.s : "+proj=noop");
        if (pj) {
            base = calloc(1, sizeof *base);
            base->pj = pj;
            base->kind = id[2];
        }
    }
    free(b.s);
    xfree(list);
    uselocale(old);
    return base;
}

void pro_geo_trans_base_free(void *pgtb)
{
    pro_geo_trans_base *base = pgtb;
    if (!base)
        return;
    proj_destroy(base->pj);
    free(base);
}

static int run(pro_geo_trans_base *base, PJ_DIRECTION dir, double x, double y, double z, double *tIn,
    double *xOut, double *yOut, double *zOut, double *tOut)
{
    if (!base)
        return -1;
    /* geodetic and grid points are latitude (north) first, PROJ takes longitude (east) first */
    int swap_in = dir == PJ_FWD || base->kind != 'E', swap_out = dir == PJ_INV || base->kind != 'E';
    PJ_COORD c = proj_coord(swap_in ? y : x, swap_in ? x : y, z, *tIn == 0 ? HUGE_VAL : *tIn);
    proj_errno_reset(base->pj);
    c = proj_trans(base->pj, dir, c);
    *tOut = *tIn;
    if (proj_errno(base->pj) || c.v[0] == HUGE_VAL || isnan(c.v[0]))
        return -1;
    *xOut = swap_out ? c.v[1] : c.v[0];
    *yOut = swap_out ? c.v[0] : c.v[1];
    *zOut = c.v[2];
    return 0;
}

int pro_geo_trans_base_forward(void *pgtb, double xIn, double yIn, double zIn, double *tIn,
    double *xOut, double *yOut, double *zOut, double *tOut)
{
    return run(pgtb, PJ_FWD, xIn, yIn, zIn, tIn, xOut, yOut, zOut, tOut);
}

int pro_geo_trans_base_inverse(void *pgtb, double xIn, double yIn, double zIn, double *tIn,
    double *xOut, double *yOut, double *zOut, double *tOut)
{
    return run(pgtb, PJ_INV, xIn, yIn, zIn, tIn, xOut, yOut, zOut, tOut);
}

/* The last semi-major axis and flattening (target or plain) that the models give */
static void find_ellipsoid(const xnode *m, pro_ellipsoid *e)
{
    double a, f;
    if ((xnum(m, "PAR_SEMI_MAJOR_AXIS_TARGET", &a) && xnum(m, "PAR_FLATTENING_TARGET", &f))
        || (xnum(m, "PAR_SEMI_MAJOR_AXIS", &a) && xnum(m, "PAR_FLATTENING", &f))) {
        e->a = a;
        e->f = f;
    }
    for (int i = 0; i < m->nchild; i++)
        find_ellipsoid(m->child[i], e);
}

void *pro_geo_datum_info_init(const char *xml)
{
    locale_t old = uselocale(c_locale());
    xnode *list = xparse_doc(xml ? xml : "");
    xnode *tr = list ? selected_transform(list) : NULL;
    pro_geo_datum_info *di = NULL;
    if (tr) {
        di = malloc(sizeof *di);
        di->target.a = WGS84_A;
        di->target.f = WGS84_F;
        find_ellipsoid(tr, &di->target);
    }
    xfree(list);
    uselocale(old);
    return di;
}

void pro_geo_datum_info_free(void *di)
{
    free(di);
}

/* 0: the source (WGS 84), 1: the target */
void *pro_geo_datum_info_ellipsoid(void *pdi, int end)
{
    pro_geo_datum_info *di = pdi;
    pro_ellipsoid *e = malloc(sizeof *e);
    e->a = end ? di->target.a : WGS84_A;
    e->f = end ? di->target.f : WGS84_F;
    return e;
}

void pro_ellipsoid_free(void *ell)
{
    free(ell);
}

/* Degrees in; metres and degrees out */
void pro_geodesic_inverse(void *ell, double lat1, double lon1, double lat2, double lon2,
    double *ps12, double *pazi1, double *pazi2)
{
    pro_ellipsoid *e = ell;
    struct geod_geodesic g;
    geod_init(&g, e->a, e->f);
    geod_inverse(&g, lat1, lon1, lat2, lon2, ps12, pazi1, pazi2);
}

/* The TRANSFORM_LIST from WGS84 (ITRF2008) geodetic to a target by its datum, kind and zone; NULL where it can't be composed */
const char *pro_geo_trans_fetch_trans_list(void *pgt, const char *src_cs_id, const char *src_cs_zn,
    const char *src_vs_id, const char *src_vs_zn, const char *src_geoid_id,
    const char *tgt_cs_id, const char *tgt_cs_zn, const char *tgt_vs_id, const char *tgt_vs_zn,
    const char *tgt_geoid_id, const char *lang_id, double epoch)
{
#define EMPTY(s) (!(s) || !*(s))
    pro_geo_trans *t = pgt;
    if (!t || !src_cs_id || strcmp(src_cs_id, "CSG_WGS_84") != 0 || !EMPTY(src_cs_zn) || !EMPTY(src_vs_id)
        || !EMPTY(src_vs_zn) || !EMPTY(tgt_vs_id) || !EMPTY(tgt_vs_zn) || !EMPTY(tgt_geoid_id)
        || !tgt_cs_id || strlen(tgt_cs_id) < 5)
        return NULL;
    const char *datum = tgt_cs_id + 4, *zone = tgt_cs_zn ? tgt_cs_zn : "";
    char kind = tgt_cs_id[2];
    double f = WGS84_F;
    int utm = 0;
    locale_t old = uselocale(c_locale());
    sbuf b = { 0 };
    sb_add(&b, "<TRANSFORM_LIST SOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" SOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\""
        " SOURCE_COORDINATE_SYSTEM_ZN=\"\" SOURCE_VERTICAL_SYSTEM_ID=\"\" SOURCE_VERTICAL_SYSTEM_ZN=\"\""
        " TARGET_COORDINATE_SYSTEM_NAME=\"%s %s\" TARGET_COORDINATE_SYSTEM_ID=\"%s\" TARGET_COORDINATE_SYSTEM_ZN=\"%s\""
        " TARGET_VERTICAL_SYSTEM_ID=\"\" TARGET_VERTICAL_SYSTEM_ZN=\"\" EPOCH=\"%.17g\" LANGUAGE_ID=\"%s\">"
        "<TRANSFORM NAME=\"WGS84(ITRF2008) to %s %s\" selected=\"true\">",
        datum, zone, tgt_cs_id, zone, epoch, lang_id ? lang_id : "en-US", datum, zone);
    if (strcmp(datum, "WGS_84") == 0)
        sb_add(&b, "<MDL_IDENTICAL />");
    else if (strcmp(datum, "NAD83_2011") == 0) {
        f = GRS80_F;
        sb_add(&b, "<MDL_HTDP PAR_REFERENCE_FRAME_SOURCE=\"15\" PAR_REFERENCE_FRAME_TARGET=\"1\""
            " PAR_SEMI_MAJOR_AXIS_SOURCE=\"6378137\" PAR_FLATTENING_SOURCE=\"%.17g\""
            " PAR_SEMI_MAJOR_AXIS_TARGET=\"6378137\" PAR_FLATTENING_TARGET=\"%.17g\" forward=\"true\"/>", WGS84_F, GRS80_F);
    } else if (strstr(datum, "ITRF2014"))
        sb_add(&b, "<MDL_POSITION_VECTOR_7_PARAM_TRANSFORMATION PAR_SEMI_MAJOR_AXIS_SOURCE=\"6378137\" PAR_FLATTENING_SOURCE=\"%.17g\""
            " PAR_SEMI_MAJOR_AXIS_TARGET=\"6378137\" PAR_FLATTENING_TARGET=\"%.17g\""
            " PAR_X_AXIS_TRANSLATION=\"0.0016\" PAR_Y_AXIS_TRANSLATION=\"0.0019\" PAR_Z_AXIS_TRANSLATION=\"0.0024\""
            " PAR_Z_AXIS_TRANSLATION_RATE=\"-0.0001\" PAR_SCALE_DIFFERENCE=\"-2e-011\" PAR_SCALE_DIFFERENCE_RATE=\"3e-011\""
            " PAR_X_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_Y_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_Z_AXIS_TRANSLATION_EPOCH=\"2010\""
            " PAR_SCALE_DIFFERENCE_EPOCH=\"2010\" forward=\"false\"/>", WGS84_F, WGS84_F);
    else
        kind = 0;
    if (kind == 'E')
        sb_add(&b, "<MDL_GEODETIC PAR_SEMI_MAJOR_AXIS=\"6378137\" PAR_FLATTENING=\"%.17g\" forward=\"false\"/>", f);
    else if (kind == 'P' && sscanf(zone, "ZNA_UTM_ZONE_%d", &utm) == 1 && utm >= 1 && utm <= 60)
        sb_add(&b, "<MPR_TRANSVERSE_MERCATOR PAR_FALSE_EASTING=\"500000\" PAR_FALSE_NORTHING=\"0\" PAR_FLATTENING=\"%.17g\""
            " PAR_LATITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_LONGITUDE_OF_NATURAL_ORIGIN=\"%.17g\""
            " PAR_SCALE_FACTOR_AT_NATURAL_ORIGIN=\"0.9996\" PAR_SEMI_MAJOR_AXIS=\"6378137\" forward=\"true\"/>", f, (6.0 * utm - 183.0) / RAD2DEG);
    else if (kind == 'P' && strncmp(zone, "ZNA_WORLD_MERCATOR", 18) == 0)
        sb_add(&b, "<MPR_MERCATOR_1SP PAR_FALSE_EASTING=\"0\" PAR_FALSE_NORTHING=\"0\" PAR_FLATTENING=\"%.17g\""
            " PAR_LATITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_LONGITUDE_OF_NATURAL_ORIGIN=\"0\""
            " PAR_SCALE_FACTOR_AT_NATURAL_ORIGIN=\"1\" PAR_SEMI_MAJOR_AXIS=\"6378137\" forward=\"true\"/>", f);
    else if (kind != 'G')
        kind = 0;
    sb_add(&b, "</TRANSFORM></TRANSFORM_LIST>");
    uselocale(old);
    free(t->list);
    t->list = kind ? b.s : NULL;
    if (!kind)
        free(b.s);
    return t->list;
#undef EMPTY
}
