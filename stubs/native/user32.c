/* Stand-in for User32.dll ShowWindow, called by Listen and Review to show the message pop-up
   without activating it. Under Mono the handle belongs to Mono's Windows Forms, so this finds the
   window through the runtime's embedding API, exported by the mono process it is loaded into
   (System.Windows.Forms.Control.FromHandle), and sets its Visible: any nonzero cmdShow shows it,
   SW_HIDE (0) hides it. It returns whether the window was visible before, 0 for a handle that is
   no window. It is called on the window's own thread. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>

typedef void *(*image_loaded_fn)(const char *name);
typedef void *(*class_from_name_fn)(void *image, const char *name_space, const char *name);
typedef void *(*method_from_name_fn)(void *klass, const char *name, int param_count);
typedef void *(*runtime_invoke_fn)(void *method, void *obj, void **params, void **exc);
typedef void *(*object_unbox_fn)(void *obj);

int ShowWindow(intptr_t hwnd, short cmdShow)
{
    image_loaded_fn image_loaded = (image_loaded_fn)dlsym(RTLD_DEFAULT, "mono_image_loaded");
    class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
    method_from_name_fn method_from_name = (method_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    runtime_invoke_fn runtime_invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    object_unbox_fn object_unbox = (object_unbox_fn)dlsym(RTLD_DEFAULT, "mono_object_unbox");
    if (!image_loaded || !class_from_name || !method_from_name || !runtime_invoke || !object_unbox)
        return 0;

    void *image = image_loaded("System.Windows.Forms");
    void *control = image ? class_from_name(image, "System.Windows.Forms", "Control") : 0;
    if (!control)
        return 0;

    void *exc = 0;
    void *handle_args[1] = { &hwnd };
    void *window = runtime_invoke(method_from_name(control, "FromHandle", 1), 0, handle_args, &exc);
    if (!window || exc)
        return 0;

    void *visible = runtime_invoke(method_from_name(control, "get_Visible", 0), window, 0, &exc);
    int was_visible = visible && !exc && *(uint8_t *)object_unbox(visible);

    uint8_t show = cmdShow != 0;
    void *visible_args[1] = { &show };
    runtime_invoke(method_from_name(control, "set_Visible", 1), window, visible_args, &exc);
    return was_visible;
}
