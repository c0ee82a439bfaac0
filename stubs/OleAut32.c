/*
 * Stand-in for the running object table calls of Windows' OleAut32.dll, for running the library
 * under Mono on Linux, where Mono loads this file built as libOleAut32.so for "OleAut32.dll".
 * It holds only RegisterActiveObject and RevokeActiveObject, over a table of registrations:
 * each registration gets a new non-zero handle; a strong one holds a reference on the object
 * until it is revoked; revoking a handle that is not registered fails.
 */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>

typedef int HRESULT;
typedef struct { unsigned char bytes[16]; } GUID;
typedef struct IUnknown IUnknown;
struct IUnknown
{
    struct
    {
        HRESULT (*QueryInterface)(IUnknown *self, const GUID *iid, void **object);
        unsigned int (*AddRef)(IUnknown *self);
        unsigned int (*Release)(IUnknown *self);
    } *vtbl;
};

#define S_OK 0
#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_OUTOFMEMORY ((HRESULT)0x8007000E)
#define ACTIVEOBJECT_WEAK 1

typedef struct
{
    unsigned int handle;
    IUnknown *object;
    GUID clsid;
    unsigned int flags;
} Registration;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Registration *table;
static int count, capacity;
static unsigned int last_handle;

HRESULT RegisterActiveObject(IUnknown *object, const GUID *clsid, unsigned int flags, unsigned int *handle)
{
    HRESULT result = S_OK;

    if (object == NULL || clsid == NULL || handle == NULL)
        return E_INVALIDARG;
    pthread_mutex_lock(&lock);
    if (count == capacity)
    {
        Registration *grown = realloc(table, (capacity * 2 + 8) * sizeof(Registration));
        if (grown == NULL)
            result = E_OUTOFMEMORY;
        else
            table = grown, capacity = capacity * 2 + 8;
    }
    if (result == S_OK)
    {
        if (!(flags & ACTIVEOBJECT_WEAK))
            object->vtbl->AddRef(object);
        table[count].handle = *handle = ++last_handle;
        table[count].object = object;
        table[count].clsid = *clsid;
        table[count].flags = flags;
        count++;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

HRESULT RevokeActiveObject(unsigned int handle, void *reserved)
{
    Registration revoked;
    int i;

    (void)reserved;
    pthread_mutex_lock(&lock);
    for (i = 0; i < count && table[i].handle != handle; i++)
        ;
    if (i == count)
    {
        pthread_mutex_unlock(&lock);
        return E_INVALIDARG;
    }
    revoked = table[i];
    table[i] = table[--count];
    pthread_mutex_unlock(&lock);

    /* Released outside the lock, since releasing may run the object's own code. */
    if (!(revoked.flags & ACTIVEOBJECT_WEAK))
        revoked.object->vtbl->Release(revoked.object);
    return S_OK;
}
