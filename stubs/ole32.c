/*
 * Stand-in for the component category calls of Windows' ole32.dll, for running the library
 * under Mono on Linux, where Mono loads this file built as libole32.so for "ole32.dll".
 *
 * CoCreateInstance makes the component category manager (CLSID
 * 0002E005-0000-0000-C000-000000000046) and nothing else: an object that implements
 * ICatInformation in the form that ICatInformation.cs declares it, with its two enumerators.
 * ProgIDFromCLSID gives a class's ProgID. Both answer from a plain registry file, read again at
 * every call, whose path the environment variable OLE32_REGISTRY names. Its lines (# starts a
 * comment) are:
 *
 *   category CATID LCID description to the end of the line
 *   class CLSID [PROGID]
 *   implements CLSID CATID
 *   requires CLSID CATID
 *
 * with GUIDs written as 8-4-4-4-12 hex digits, braces allowed, and LCIDs in decimal or 0x hex.
 * A class matches a list of implemented categories when it implements at least one of them, and
 * a list of required categories when each category it requires is in that list; a count of -1
 * skips that test.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int HRESULT;
typedef uint16_t WCHAR;
typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;

#define S_OK 0
#define S_FALSE 1
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define CAT_E_CATIDNOEXIST ((HRESULT)0x80040160)
#define CAT_E_NODESCRIPTION ((HRESULT)0x80040161)

static const GUID IID_IUnknown = { 0x00000000, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IEnumGUID = { 0x0002E000, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IEnumCATEGORYINFO = { 0x0002E011, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_ICatInformation = { 0x0002E013, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID CLSID_StdComponentCategoriesMgr = { 0x0002E005, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

/* CATEGORYINFO */
typedef struct { GUID id; uint32_t lcid; WCHAR description[128]; } CategoryInfo;
typedef struct { GUID id; char progid[128]; } Class;
typedef struct { GUID clsid, catid; int required; } Link;

typedef struct
{
    CategoryInfo *categories;
    Class *classes;
    Link *links;
    unsigned categoryCount, classCount, linkCount;
} Registry;

/* The category manager and the enumerators; only enumerators use the fields after iid. */
typedef struct
{
    const void *vtbl;
    unsigned refs;
    const GUID *iid;
    size_t size;
    unsigned count, position;
    unsigned char *items;
} Object;

static int same(const GUID *a, const GUID *b)
{
    return memcmp(a, b, sizeof(GUID)) == 0;
}

/* Appends a copy of item to a growing array; a stand-in out of memory gives up. */
static void push(void *array, unsigned *count, const void *item, size_t size)
{
    unsigned char *grown = realloc(*(unsigned char **)array, (*count + 1) * size);

    if (grown == NULL)
        abort();
    memcpy(grown + *count * size, item, size);
    *(unsigned char **)array = grown;
    (*count)++;
}

static void *allocate(size_t size)
{
    void *memory = calloc(1, size);

    if (memory == NULL)
        abort();
    return memory;
}

static int parse_guid(const char *text, GUID *guid)
{
    unsigned int bytes[8];
    int end = 0, i;

    if (*text == '{')
        text++;
    if (sscanf(text, "%8x-%4hx-%4hx-%2x%2x-%2x%2x%2x%2x%2x%2x%n", &guid->data1, &guid->data2, &guid->data3,
               &bytes[0], &bytes[1], &bytes[2], &bytes[3], &bytes[4], &bytes[5], &bytes[6], &bytes[7], &end) != 11
        || end != 36)
        return 0;
    for (i = 0; i < 8; i++)
        guid->data4[i] = (uint8_t)bytes[i];
    return 1;
}

/* Converts UTF-8 to null-terminated UTF-16, cut to capacity characters with the terminator. */
static void to_utf16(const char *text, WCHAR *out, size_t capacity)
{
    const unsigned char *s = (const unsigned char *)text;
    size_t n = 0;

    while (*s && n + 1 < capacity)
    {
        uint32_t c = *s++;
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;

        if (extra)
            c &= 0x3F >> extra;
        while (extra-- > 0 && (*s & 0xC0) == 0x80)
            c = c << 6 | (*s++ & 0x3F);
        if (c >= 0x10000)
        {
            if (n + 2 >= capacity)
                break;
            c -= 0x10000;
            out[n++] = (WCHAR)(0xD800 | c >> 10);
            out[n++] = (WCHAR)(0xDC00 | (c & 0x3FF));
        }
        else
            out[n++] = (WCHAR)c;
    }
    out[n] = 0;
}

static void unload(Registry *registry)
{
    free(registry->categories);
    free(registry->classes);
    free(registry->links);
}

/* Reads the registry file; a missing setting or file is an empty registry. */
static void load(Registry *registry)
{
    const char *path = getenv("OLE32_REGISTRY");
    char line[1024], keyword[16], first[64], second[64];
    FILE *file;

    memset(registry, 0, sizeof(*registry));
    if (path == NULL || (file = fopen(path, "r")) == NULL)
        return;
    while (fgets(line, sizeof(line), file) != NULL)
    {
        int offset = 0;
        char *rest, *end;

        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "%15s %63s %n", keyword, first, &offset) < 2 || keyword[0] == '#')
            continue;
        rest = line + offset;
        if (strcmp(keyword, "category") == 0)
        {
            CategoryInfo category;

            if (!parse_guid(first, &category.id))
                continue;
            category.lcid = (uint32_t)strtoul(rest, &end, 0);
            end += strspn(end, " \t");
            to_utf16(end, category.description, 128);
            push(&registry->categories, &registry->categoryCount, &category, sizeof(category));
        }
        else if (strcmp(keyword, "class") == 0)
        {
            Class class = { .progid = "" };

            if (!parse_guid(first, &class.id))
                continue;
            sscanf(rest, "%127s", class.progid);
            push(&registry->classes, &registry->classCount, &class, sizeof(class));
        }
        else if (strcmp(keyword, "implements") == 0 || strcmp(keyword, "requires") == 0)
        {
            Link link = { .required = keyword[0] == 'r' };

            if (sscanf(rest, "%63s", second) == 1 && parse_guid(first, &link.clsid) && parse_guid(second, &link.catid))
                push(&registry->links, &registry->linkCount, &link, sizeof(link));
        }
    }
    fclose(file);
}

static int contains(int count, const GUID *list, const GUID *id)
{
    int i;

    for (i = 0; i < count; i++)
        if (same(&list[i], id))
            return 1;
    return 0;
}

static int is_class_of(const Registry *registry, const GUID *clsid,
                       int implementedCount, const GUID *implemented, int requiredCount, const GUID *required)
{
    int matched = implementedCount == -1;
    unsigned i;

    for (i = 0; i < registry->linkCount; i++)
    {
        const Link *link = &registry->links[i];

        if (!same(&link->clsid, clsid))
            continue;
        if (!link->required)
            matched |= contains(implementedCount, implemented, &link->catid);
        else if (requiredCount != -1 && !contains(requiredCount, required, &link->catid))
            return 0;
    }
    return matched;
}

/* IUnknown, shared by the manager and the enumerators */

static unsigned add_ref(Object *self)
{
    return __atomic_add_fetch(&self->refs, 1, __ATOMIC_SEQ_CST);
}

static unsigned release(Object *self)
{
    unsigned refs = __atomic_sub_fetch(&self->refs, 1, __ATOMIC_SEQ_CST);

    if (refs == 0)
    {
        free(self->items);
        free(self);
    }
    return refs;
}

static HRESULT query_interface(Object *self, const GUID *iid, void **out)
{
    if (out == NULL)
        return E_POINTER;
    if (!same(iid, &IID_IUnknown) && !same(iid, self->iid))
    {
        *out = NULL;
        return E_NOINTERFACE;
    }
    add_ref(self);
    *out = self;
    return S_OK;
}

/* IEnumGUID and IEnumCATEGORYINFO */

static HRESULT enum_next(Object *self, unsigned count, void *items, unsigned *fetched)
{
    unsigned n = self->count - self->position < count ? self->count - self->position : count;

    if (items == NULL && n > 0)
        return E_POINTER;
    if (n > 0)
        memcpy(items, self->items + self->position * self->size, n * self->size);
    self->position += n;
    if (fetched != NULL)
        *fetched = n;
    return n == count ? S_OK : S_FALSE;
}

static HRESULT enum_skip(Object *self, unsigned count)
{
    unsigned left = self->count - self->position;

    self->position += left < count ? left : count;
    return left < count ? S_FALSE : S_OK;
}

static HRESULT enum_reset(Object *self)
{
    self->position = 0;
    return S_OK;
}

static const struct
{
    HRESULT (*QueryInterface)(Object *, const GUID *, void **);
    unsigned (*AddRef)(Object *);
    unsigned (*Release)(Object *);
    HRESULT (*Next)(Object *, unsigned, void *, unsigned *);
    HRESULT (*Skip)(Object *, unsigned);
    HRESULT (*Reset)(Object *);
} enum_vtbl = { query_interface, add_ref, release, enum_next, enum_skip, enum_reset };

/* Hands out an enumerator that owns items. */
static HRESULT new_enumerator(const GUID *iid, size_t size, unsigned count, void *items, Object **out)
{
    Object *enumerator = allocate(sizeof(Object));

    enumerator->vtbl = &enum_vtbl;
    enumerator->refs = 1;
    enumerator->iid = iid;
    enumerator->size = size;
    enumerator->count = count;
    enumerator->items = items;
    *out = enumerator;
    return S_OK;
}

/* ICatInformation */

static HRESULT enum_categories(Object *self, uint32_t lcid, Object **out)
{
    Registry registry;
    CategoryInfo *found = NULL;
    unsigned count = 0, i;

    (void)self;
    load(&registry);
    for (i = 0; i < registry.categoryCount; i++)
        if (registry.categories[i].lcid == lcid)
            push(&found, &count, &registry.categories[i], sizeof(CategoryInfo));
    unload(&registry);
    return new_enumerator(&IID_IEnumCATEGORYINFO, sizeof(CategoryInfo), count, found, out);
}

static HRESULT get_category_desc(Object *self, const GUID *catid, uint32_t lcid, WCHAR **description)
{
    Registry registry;
    HRESULT result = CAT_E_CATIDNOEXIST;
    unsigned i;

    (void)self;
    load(&registry);
    for (i = 0; i < registry.categoryCount; i++)
    {
        const CategoryInfo *category = &registry.categories[i];

        if (!same(&category->id, catid))
            continue;
        result = CAT_E_NODESCRIPTION;
        if (category->lcid != lcid)
            continue;
        /* Mono frees a returned string with free(). */
        *description = allocate(sizeof(category->description));
        memcpy(*description, category->description, sizeof(category->description));
        result = S_OK;
        break;
    }
    unload(&registry);
    return result;
}

static HRESULT enum_classes_of_categories(Object *self, int implementedCount, const GUID *implemented,
                                          int requiredCount, const GUID *required, Object **out)
{
    Registry registry;
    GUID *found = NULL;
    unsigned count = 0, i;

    (void)self;
    load(&registry);
    for (i = 0; i < registry.classCount; i++)
        if (is_class_of(&registry, &registry.classes[i].id, implementedCount, implemented, requiredCount, required))
            push(&found, &count, &registry.classes[i].id, sizeof(GUID));
    unload(&registry);
    return new_enumerator(&IID_IEnumGUID, sizeof(GUID), count, found, out);
}

/* The bool that ICatInformation.cs returns comes back through the last argument: Mono reads it as
   a VARIANT_BOOL. */
static HRESULT is_class_of_categories(Object *self, const GUID *clsid, int implementedCount, const GUID *implemented,
                                      int requiredCount, const GUID *required, int16_t *matched)
{
    Registry registry;

    (void)self;
    load(&registry);
    *matched = is_class_of(&registry, clsid, implementedCount, implemented, requiredCount, required) ? -1 : 0;
    unload(&registry);
    return S_OK;
}

static HRESULT categories_of_class(const GUID *clsid, int required, Object **out)
{
    Registry registry;
    GUID *found = NULL;
    unsigned count = 0, i;

    load(&registry);
    for (i = 0; i < registry.linkCount; i++)
        if (same(&registry.links[i].clsid, clsid) && registry.links[i].required == required)
            push(&found, &count, &registry.links[i].catid, sizeof(GUID));
    unload(&registry);
    return new_enumerator(&IID_IEnumGUID, sizeof(GUID), count, found, out);
}

static HRESULT enum_impl_categories_of_class(Object *self, const GUID *clsid, Object **out)
{
    (void)self;
    return categories_of_class(clsid, 0, out);
}

static HRESULT enum_req_categories_of_class(Object *self, const GUID *clsid, Object **out)
{
    (void)self;
    return categories_of_class(clsid, 1, out);
}

static const struct
{
    HRESULT (*QueryInterface)(Object *, const GUID *, void **);
    unsigned (*AddRef)(Object *);
    unsigned (*Release)(Object *);
    HRESULT (*EnumCategories)(Object *, uint32_t, Object **);
    HRESULT (*GetCategoryDesc)(Object *, const GUID *, uint32_t, WCHAR **);
    HRESULT (*EnumClassesOfCategories)(Object *, int, const GUID *, int, const GUID *, Object **);
    HRESULT (*IsClassOfCategories)(Object *, const GUID *, int, const GUID *, int, const GUID *, int16_t *);
    HRESULT (*EnumImplCategoriesOfClass)(Object *, const GUID *, Object **);
    HRESULT (*EnumReqCategoriesOfClass)(Object *, const GUID *, Object **);
} manager_vtbl = {
    query_interface, add_ref, release, enum_categories, get_category_desc, enum_classes_of_categories,
    is_class_of_categories, enum_impl_categories_of_class, enum_req_categories_of_class
};

/* ole32 */

HRESULT CoCreateInstance(const GUID *clsid, void *outer, unsigned int context, const GUID *iid, void **out)
{
    Object *manager;
    HRESULT result;

    (void)outer;
    (void)context;
    if (out == NULL)
        return E_POINTER;
    *out = NULL;
    if (!same(clsid, &CLSID_StdComponentCategoriesMgr))
        return REGDB_E_CLASSNOTREG;
    manager = allocate(sizeof(Object));
    manager->vtbl = &manager_vtbl;
    manager->refs = 1;
    manager->iid = &IID_ICatInformation;
    result = query_interface(manager, iid, out);
    release(manager);
    return result;
}

HRESULT ProgIDFromCLSID(const GUID *clsid, WCHAR **progid)
{
    Registry registry;
    HRESULT result = REGDB_E_CLASSNOTREG;
    unsigned i;

    load(&registry);
    for (i = 0; i < registry.classCount; i++)
    {
        if (!same(&registry.classes[i].id, clsid) || registry.classes[i].progid[0] == 0)
            continue;
        /* Mono frees a returned string with free(). */
        *progid = allocate(sizeof(registry.classes[i].progid) * sizeof(WCHAR));
        to_utf16(registry.classes[i].progid, *progid, sizeof(registry.classes[i].progid));
        result = S_OK;
        break;
    }
    unload(&registry);
    return result;
}
