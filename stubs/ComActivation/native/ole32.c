/*
 * Stand-in for the system's COM activation (ole32.dll) on this machine, where there is no COM.
 * CoCreateInstance hands the request to the managed factory that ComActivation.Register()
 * installs; the factory creates the managed stand-in for the CLSID and returns its interface.
 */
#include <stddef.h>

typedef int (*factory_fn)(const void *clsid, const void *iid, void **ppv);

static factory_fn g_factory;

#define EXPORT __attribute__((visibility("default")))
#define REGDB_E_CLASSNOTREG ((int)0x80040154)
#define E_POINTER ((int)0x80004003)

EXPORT void ComActivation_SetFactory(factory_fn factory)
{
    g_factory = factory;
}

EXPORT int CoCreateInstance(const void *clsid, void *outer, unsigned int context, const void *iid, void **ppv)
{
    (void)outer;
    (void)context;
    if (ppv == NULL)
        return E_POINTER;
    *ppv = NULL;
    if (g_factory == NULL)
        return REGDB_E_CLASSNOTREG;
    return g_factory(clsid, iid, ppv);
}
